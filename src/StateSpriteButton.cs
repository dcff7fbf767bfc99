/*
 * Swaps a Button's sprite and SpriteState among a list of state entries selected by StateId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StateSpriteButton : MonoBehaviour
{
	[Serializable]
	public class ButtonImages
	{
		public Sprite normalSprite;
		public SpriteState spriteState;
	}
		
	public List<ButtonImages> stateImages;

	private Button button;

	private int stateId = 0;

	private void Awake()
	{
		button = GetComponent<Button>();
		// Applies entry 0 on wake, so the list needs at least one entry.
		StateChanged();
	}

	private void StateChanged()
	{
		button.image.sprite = stateImages[stateId].normalSprite;
		button.spriteState = stateImages[stateId].spriteState;
	}
			
	public int StateId
	{
		get { return stateId; }
		set
		{
			// Out-of-range values are clamped: with 3 entries, 5 becomes 2 and -1 becomes 0.
			stateId = Mathf.Clamp(value, 0, stateImages.Count - 1);
			StateChanged();
		}
	}
}
