/*
 * Counts frames over unscaled time and, each time updateInterval passes, shows their rate and
 * starts a new count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frames per second, counted since the last restart
/// </summary>
[RequireComponent(typeof(Text))]
public class FPSDisplay : MonoBehaviour
{
	[SerializeField]
	private float updateInterval = 0.5f;

	private Text text;
	private int frames;
	private float elapsed;

	private void Awake()
	{
		text = GetComponent<Text>();
	}

	public void Restart()
	{
		frames = 0;
		elapsed = 0;
	}

	private void Update()
	{
		frames++;
		elapsed += Time.unscaledDeltaTime;

		if (elapsed >= updateInterval)
		{
			// For example, 31 frames in 0.5 seconds shows 62 FPS.
			text.text = Mathf.RoundToInt(frames / elapsed) + " FPS";
			Restart();
		}
	}
}
