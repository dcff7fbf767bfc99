/*
 * Switches a Button's image between its starting sprite and offSprite; it starts On, showing the
 * starting sprite.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ToggleImageButton : MonoBehaviour
{
	[SerializeField]
	private Sprite offSprite;

	private Sprite onSprite;

	private Button button;

	private bool on = true;


	private void Awake()
	{
		button = GetComponent<Button>();
		onSprite = button.image.sprite;
	}

	public bool Toggle()
	{
		On = !On;
		return On;
	}

	public bool On
	{
		get { return on; }
		set
		{
			// Setting the current value again changes nothing.
			if (on == value) return;

			on = value;
			button.image.sprite = on ? onSprite : offSprite;
		}
	}
}
