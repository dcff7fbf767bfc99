/*
 * Recolours a fixed set of shared rock, ice and waterfall materials to the palette of a chosen
 * character. It reacts to CharacterSelected messages carrying a character index, and SetDefault
 * and SetCharacterColors call the same handler directly. Every renderer using these materials
 * changes together. The jump-indicator colours come from whichever palette was applied last.
 */
using UnityEngine;
using Assets;
using DG.Tweening;
using Prime31.MessageKit;

public class ColorsManager : MonoBehaviour {
	/// <summary>
	/// Shader property name for the stripe overlay colour, set on both ice materials and the
	/// waterfall material.
	/// </summary>
	private const string STRIPES_COLOR = "_StripesColor";

	[SerializeField]
	private Material[] rockMaterials;
	[SerializeField]
	private Material lightRockMaterial;
	[SerializeField]
	private Material rockLineMaterial;
	[SerializeField]
	private Material iceMaterial;
	[SerializeField]
	private Material darkIceMaterial;
	[SerializeField]
	private Material iceSideMaterial;
	[SerializeField]
	private Material waterfallMaterial;

	/// <summary>
	/// Null until CharacterSelectedHandler first runs, so both JumpIndicator getters throw before
	/// then.
	/// </summary>
	private PlayerCharacterInfo selectedCharacter;
	
	void Start() {
		// The handler reads Game.Profile, so the default palette is applied only once Game exists.
		if (Game.Initialized) {
			SetDefault ();
		}

		MessageKit<int>.addObserver(MessageType.CharacterSelected, CharacterSelectedHandler);
	}
	
	void OnDestroy() {
		// Resets the palette to index 0 before unsubscribing, through the same handler, which
		// still needs Game.Profile here.
		SetDefault();

		MessageKit<int>.removeObserver(MessageType.CharacterSelected, CharacterSelectedHandler);
	}

	private void CharacterSelectedHandler(int selectedCharacterIndex) {
		// The index goes straight to GetCharacter, with no range check here.
		selectedCharacter = Game.Profile.GetCharacter (selectedCharacterIndex);

		lightRockMaterial.color = selectedCharacter.colors.lightRockColor;
		rockLineMaterial.color = selectedCharacter.colors.rockLineColor;
		iceMaterial.color = selectedCharacter.colors.iceColor;
		// Ice and dark ice both take iceOverlayColor as their stripes; the waterfall has its own
		// overlay colour.
		iceMaterial.SetColor (STRIPES_COLOR, selectedCharacter.colors.iceOverlayColor);
		iceSideMaterial.color = selectedCharacter.colors.iceSideColor;
		darkIceMaterial.color = selectedCharacter.colors.darkIceColor;
		darkIceMaterial.SetColor(STRIPES_COLOR, selectedCharacter.colors.iceOverlayColor);
		waterfallMaterial.color = selectedCharacter.colors.waterfallColor;
		waterfallMaterial.SetColor(STRIPES_COLOR, selectedCharacter.colors.waterfallOverlayColor);

		for (int i = 0; i < rockMaterials.Length; i++) {
			rockMaterials [i].color = selectedCharacter.colors.rockColor;
		}
	}

	public void SetCharacterColors() {
		// Applies the index stored in Game.Settings without waiting for a CharacterSelected
		// message.
		CharacterSelectedHandler (Game.Settings.SelectedCharacter);
	}

	public void SetDefault() {
		CharacterSelectedHandler (0);
	}
	
	public Color JumpIndicatorRock {
		get {
			return selectedCharacter.colors.indicatorRockColor;
		}
	}
	
	public Color JumpIndicatorIce {
		get {
			return selectedCharacter.colors.indicatorIceColor;
		}
	}

	public void UpdateBackground() {
		// Uses the settings index rather than selectedCharacter, so after SetDefault the
		// background can differ from the material palette.
		Game.Camera.background.SetBackgroundColor(Game.Settings.SelectedCharacter);
	}
}
