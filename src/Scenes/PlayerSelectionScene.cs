/*
 * Builds the player-selection screen in code: a background whose MeshRenderer is handed to a
 * BackgroundSwitcher, and a canvas holding a 1080 by 1920 PlayerSelection menu. SceneBuilder
 * helpers create each widget, and chained Set calls hand the widgets to the menu by name. Each Set
 * call returns the component it was called on, so the calls can be chained.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

public static class PlayerSelectionScene
{
	public static void Build()
	{
		GameObject background = Create("Background");
		background.AddComponent<MeshRenderer>();
		BackgroundSwitcher switcher = background.AddComponent<BackgroundSwitcher>().Set("backgroundRenderer", background.GetComponent<MeshRenderer>());

		Canvas canvas = Canvas();
		PlayerSelection menu = Create<PlayerSelection>("PlayerSelection", canvas.transform, true);
		Transform t = menu.transform;
		((RectTransform)t).sizeDelta = new Vector2(1080, 1920);

		Swiper swiper = Create<Swiper>("Swiper", t, true).Set("minSwipeDistance", 100f);
		RectTransform characterContainer = Panel("CharacterContainer", t);
		RectTransform otherCharacterContainer = Panel("OtherCharacterContainer", t, false);
		RectTransform powerUps = Panel("PowerUps", t);

		// The curtain goes straight onto the canvas, and the three power-up widgets sit in the
		// PowerUps panel; every other widget is a child of the menu. That includes the Ripple
		// image, which is a sibling of the play button rather than its child.
		menu.Set("backgroundSwitcher", switcher)
			.Set("flowersText", Label("Flowers", t))
			.Set("characterNameText", Label("CharacterName", t))
			.Set("swiper", swiper)
			.Set("previousButton", Button("Previous", t, menu.OnPrevious).gameObject)
			.Set("nextButton", Button("Next", t, menu.OnNext).gameObject)
			.Set("powerUpsText", Label("PowerUpsText", powerUps, "CHEAPER POWER-UPS").gameObject)
			.Set("magnetIcon", Image("Magnet Icon", powerUps).gameObject)
			.Set("powerJumpIcon", Image("Power Jump Icon", powerUps).gameObject)
			.Set("flowersForFirefliesPowerUp", Label("FlowersForFireflies", powerUps, "FLOWERS FOR FIREFLIES").gameObject)
			.Set("playButton", Button("Play", t, menu.OnPlay).gameObject.AddComponent<RippleButton>().Set("ripple", Image("Ripple", t)))
			.Set("buyButton", AmountButton("Buy", t, menu.OnBuy))
			.Set("characterContainer", characterContainer)
			.Set("otherCharacterContainer", otherCharacterContainer)
			.Set("buyFlowersPopUp", BuyFlowersPopUp(t))
			.Set("animationTime", 0.3f)
			.Set("animationEase", Ease.OutQuad)
			.Set("curtain", Curtain(canvas.transform));

		Button("MainMenu", t, menu.OnMainMenu);
		Button("Sell", t, menu.OnSellCharacter);
		Button("Params", t, menu.OnParamsManipulator);
	}
}
