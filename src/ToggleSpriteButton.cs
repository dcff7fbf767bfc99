/*
 * Switches a Button between two sprite and SpriteState pairs; it starts untoggled, showing the
 * first pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteButton : MonoBehaviour
{
	public Sprite image;
	public SpriteState spriteState;

	public Sprite toggleImage;
	public SpriteState toggleSpriteState;

	private Button button;

	private bool toggled = false;

	private void Awake()
	{
		button = GetComponent<Button>();
		// Applies the untoggled pair on wake, overriding whatever the Button had.
		ToggleChanged();
	}

	private void ToggleChanged()
	{
		if (toggled)
		{
			button.image.sprite = toggleImage;
			button.spriteState = toggleSpriteState;
		}
		else
		{
			button.image.sprite = image;
			button.spriteState = spriteState;
		}
	}

	public bool Toggled
	{
		get { return toggled; }
		set
		{
			// Unlike ToggleImageButton, the setter reapplies both sprites even when the value is
			// unchanged.
			toggled = value;
			ToggleChanged();
		}
	}
}
