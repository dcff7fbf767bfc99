/*
 * Loads the main menu scene asynchronously in place of the current one while pulsing a loading
 * label's alpha.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingMenu : MonoBehaviour
{
	[SerializeField]
	private Text loadingIndicator;

	[SerializeField]
	private float animationTime;

	[SerializeField]
	private float minAlpha;

	private float animationSpeed;
	private bool fadeOut = true;

	private void Start()
	{
		// Alpha changes by 1/animationTime per second; for example, animationTime 0.5 gives 2 per
		// second, so fading from 1 to a minAlpha of 0.3 takes 0.35 s.
		animationSpeed = 1f / animationTime;
		// Update's pulse uses scaled deltaTime, so it would freeze if timeScale were left at 0.
		Time.timeScale = 1f;
		SceneManager.LoadSceneAsync("MainMenuScene", LoadSceneMode.Single);
	}

	private void Update()
	{
		if (fadeOut)
		{
			var newAlpha = Mathf.Max(loadingIndicator.color.a - animationSpeed * Time.deltaTime, minAlpha);
			loadingIndicator.color = loadingIndicator.color.SetA(newAlpha);
			// Direction flips when alpha reaches either bound; the small tolerances absorb float
			// rounding.
			if (newAlpha <= minAlpha + 0.001f) fadeOut = false;
		}
		else
		{
			var newAlpha = Mathf.Min(loadingIndicator.color.a + animationSpeed * Time.deltaTime, 1f);
			loadingIndicator.color = loadingIndicator.color.SetA(newAlpha);
			if (newAlpha > 0.999f) fadeOut = true;
		}
	}
}
