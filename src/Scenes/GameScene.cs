/*
 * Builds the round's scene on one canvas and one camera. The parts are made in a set order. Hud
 * comes before Revive, because Revive takes the buy-flowers pop-up from the HUD. The curtain comes
 * after every other UI piece, and since Unity UI draws later siblings on top, it is drawn over
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

/// <summary>
/// A round: GameUI and its curtain, the HUD, the pause, revive and end menus, the camera and the FPS display
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		Canvas canvas = Canvas();
		Transform ui = canvas.transform;
		GameUI gameUI = Create<GameUI>("GameUI", ui, true);

		GameCamera camera = Camera();
		GameObject background = Create("Background", camera.transform);
		background.AddComponent<MeshRenderer>();
		// The MeshRenderer is added first so that GetComponent finds it for the switcher.
		camera.background = background.AddComponent<BackgroundSwitcher>().Set("backgroundRenderer", background.GetComponent<MeshRenderer>());

		HUD hud = Hud(ui);
		Pause(ui);
		Revive(ui, hud);
		End(ui);
		Create<FPSDisplay>("FPS", ui, true);

		gameUI.curtain = Curtain(ui);
	}

	private static HUD Hud(Transform ui)
	{
		HUD hud = Create<HUD>("HUD", ui, true);
		Transform t = hud.transform;

		RectTransform stars = Panel("FirefliesContainer", t);
		Image("Firefly Icon", stars);
		RectTransform height = Panel("HeightContainer", t);
		Image("Height Icon", height);

		// The three tutorial faders sit under this one panel, which the HUD is given whole.
		RectTransform tutorial = Panel("PowerUpsTutorial", t);

		// The icons and counters are children of their panels, and the panels are handed over as
		// GameObjects.
		hud.Set("pauseButton", Button("Pause", t, hud.OnPause))
			.Set("starsContainer", stars.gameObject)
			.Set("heightContainer", height.gameObject)
			.Set("starsText", Label("Fireflies", stars, "0"))
			.Set("heightText", Label("Height", height, "0"))
			.Set("magnetPowerUp", PowerUp("Magnet", t, hud.OnMagnetPowerUp))
			.Set("jumpPowerUp", PowerUp("PowerJump", t, hud.OnJumpPowerUp))
			.Set("buyFlowersPopUp", BuyFlowersPopUp(t))
			.Set("powerUpsTutorial", tutorial.gameObject)
			.Set("powerUpsTutorialText", Fader("PowerUpsTutorialText", tutorial, "BUY POWER-UPS FOR FLOWERS"))
			.Set("magnetTutorialText", Fader("MagnetTutorialText", tutorial, "MAGNET PULLS FIREFLIES IN"))
			.Set("powerJumpTutorialText", Fader("PowerJumpTutorialText", tutorial, "POWER JUMP CARRIES YOU HIGH"));
		// The level and difficulty labels are set as fields and start with no text.
		hud.levelText = Label("Level", t);
		hud.difficultyText = Label("Difficulty", t);
		return hud;
	}

	private static PowerUpButton PowerUp(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
	{
		// The button starts hidden and carries its price label as a child, so showing the button
		// shows its price too.
		Button button = Button(name, parent, onClick);
		PowerUpButton powerUp = button.gameObject.AddComponent<PowerUpButton>().Set("priceText", Label(name + "Price", button.transform));
		button.gameObject.SetActive(false);
		return powerUp;
	}

	private static TextFader Fader(string name, Transform parent, string text)
	{
		// Adds a TextFader to a label that carries the given text.
		return Label(name, parent, text).gameObject.AddComponent<TextFader>();
	}

	private static void Pause(Transform ui)
	{
		PauseMenu pause = Create<PauseMenu>("PauseMenu", ui, true);
		Label("Paused", pause.transform, "PAUSED");
		Button("Resume", pause.transform, pause.OnResume);
		Button("MainMenu", pause.transform, pause.OnMainMenu);
		// Only the sound toggle is kept on the menu; the other buttons just call into it.
		pause.Set("soundButton", Toggle("Sound", pause.transform, pause.OnToggleSound));
	}

	private static void Revive(Transform ui, HUD hud)
	{
		ReviveMenu revive = Create<ReviveMenu>("ReviveMenu", ui, true);
		Transform t = revive.transform;
		Label("Revive", t, "REVIVE?");
		Button("ReviveForFlowers", t, revive.OnReviveForFlowers);
		// The true argument also finds the pop-up while it's inactive, so the revive menu reuses
		// the HUD's pop-up instead of making a second one.
		revive.Set("priceText", Label("RevivePrice", t))
			.Set("adButton", Button("ReviveForAd", t, revive.OnReviveForAd).gameObject)
			.Set("buyFlowersPopUp", hud.GetComponentInChildren<BuyFlowersPopUp>(true));
		Button("EndRound", t, revive.OnEnd);
	}

	private static void End(Transform ui)
	{
		EndGameMenu end = Create<EndGameMenu>("EndGameMenu", ui, true);
		Transform t = end.transform;
		// Each NEW BEST label is handed over as its GameObject; the other labels are handed over
		// as text.
		end.Set("heightText", Label("Height", t))
			.Set("starsText", Label("Fireflies", t))
			.Set("scoreText", Label("Score", t))
			.Set("newBestHeight", Label("NewBestHeight", t, "NEW BEST").gameObject)
			.Set("newBestStars", Label("NewBestFireflies", t, "NEW BEST").gameObject)
			.Set("newBestScore", Label("NewBestScore", t, "NEW BEST").gameObject)
			.Set("flowersText", Label("Flowers", t))
			.Set("soundButton", Toggle("Sound", t, end.OnToggleSound));
		Button("Restart", t, end.OnRestart);
		Button("MainMenu", t, end.OnMainMenu);
	}
}
