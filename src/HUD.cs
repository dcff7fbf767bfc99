/*
 * Drives the in-game overlay: the star and height counters, the pause button, the magnet and
 * power-jump buttons, and the power-up tutorial texts. It listens to MessageKit notifications for
 * game state, input, round, level and floor contact, and unsubscribes from all of them in
 * OnDestroy. Power-up buttons appear while the player is on the floor and disappear on leaving it.
 * While a button is visible, the matching input area flag on Game.Input is set. Buying goes
 * through Game.Economy, and a failed purchase opens the flower shop pop-up. Debug texts are
 * refreshed every second and on level changes.
 */
using System.Collections;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
	[SerializeField]
	private Button pauseButton;

	[SerializeField]
	private GameObject starsContainer;

	[SerializeField]
	private GameObject heightContainer;

	[SerializeField]
	private Text starsText;

	[SerializeField]
	private Text heightText;

	[SerializeField]
	private PowerUpButton magnetPowerUp;

	[SerializeField]
	private PowerUpButton jumpPowerUp;

	[SerializeField]
	private BuyFlowersPopUp buyFlowersPopUp;

	[Header("Tutorial")]
	[SerializeField]
	private GameObject powerUpsTutorial;

	[SerializeField]
	private TextFader powerUpsTutorialText;

	[SerializeField]
	private TextFader magnetTutorialText;

	[SerializeField]
	private TextFader powerJumpTutorialText;
		
	[Header("Debug")]
	public Text levelText;
		
	public Text difficultyText;
		
	private void Awake()
	{
		// Registered in Awake rather than Start so the handler is in place before any Start in the
		// scene runs.
		MessageKit.addObserver(MessageType.PrepareGame, PrepareGameHandler);
	}
		
	private void Start()
	{
		// Handlers are run once by hand to sync the UI with the current state before subscribing
		// to later changes.
		GameStateChangedHandler(Game.State);
		RoundChangedHandler();
		LevelChangedHandler();

		MessageKit<GameState>.addObserver(MessageType.GameStateChanged, GameStateChangedHandler);
		MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
		MessageKit.addObserver(MessageType.RoundChanged, RoundChangedHandler);
		MessageKit.addObserver(MessageType.LevelChanged, LevelChangedHandler);
		MessageKit.addObserver(MessageType.PlayerOnTheFloor, PlayerOnTheFloorHandler);
		MessageKit.addObserver(MessageType.PlayerLeftTheFloor, PlayerLeftTheFloorHandler);

		// Runs for as long as this component lives; there is no stop call.
		StartCoroutine(UpdateLevelInfo(1f));
	}

	private void OnDestroy()
	{
		MessageKit.removeObserver(MessageType.PrepareGame, PrepareGameHandler);
		MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, GameStateChangedHandler);
		MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
		MessageKit.removeObserver(MessageType.RoundChanged, RoundChangedHandler);
		MessageKit.removeObserver(MessageType.LevelChanged, LevelChangedHandler);
		MessageKit.removeObserver(MessageType.PlayerOnTheFloor, PlayerOnTheFloorHandler);
		MessageKit.removeObserver(MessageType.PlayerLeftTheFloor, PlayerLeftTheFloorHandler);
	}

	private void PrepareGameHandler()
	{
		// The tutorial runs once: it is marked as played in the profile and the force flag is
		// cleared straight away.
		if (Game.Settings.ShowPowerUpsTutorial)
		{
			powerUpsTutorial.SetActive(true);
			jumpPowerUp.Reset(Game.Economy.JumpPowerUpPrice, Game.Economy.JumpPowerUpAffordable);
			magnetPowerUp.Reset(Game.Economy.MagnetPowerUpPrice, Game.Economy.MagnetPowerUpAffordable);

			Game.Profile.SetPowerUpsTutorialPlayed();
			Game.Settings.ForcePowerUpsTutorial = false;
		}
		else
		{
			powerUpsTutorial.SetActive(false);
		}
	}

	private void PlayerOnTheFloorHandler()
	{
		if (Game.Economy.ShowPowerUps)
		{
			ShowPowerUpButtons();
		}
		else
		{
			HidePowerUpButtons();
		}
	}

	private void PlayerLeftTheFloorHandler()
	{
		// If power-ups are disabled, the landing handler has already hidden the buttons, so
		// nothing is left to do here.
		if (Game.Economy.ShowPowerUps)
		{
			HidePowerUpButtons();
		}
			
	}

	private IEnumerator UpdateLevelInfo(float delay)
	{
		while (true)
		{
			yield return new WaitForSeconds(delay);
			UpdateLevelInfo();
		}
	}

	private void GameStateChangedHandler(GameState gameState)
	{
		switch (gameState)
		{
			case GameState.Ended:
				starsContainer.SetActive(false);
				heightContainer.SetActive(false);
				break;
			default:
				starsContainer.SetActive(true);
				heightContainer.SetActive(true);
				break;
		}

		// Pause is allowed in the same two states that InputActionHandler accepts for Cancel.
		pauseButton.interactable = (gameState == GameState.Running ||
		                            gameState == GameState.Prepared);
	}

	private void ShowPowerUpButtons()
	{
		// Only power-ups that aren't already active get a button. Each button is refreshed with
		// its current price and affordability before it is shown.
		if (!Game.Player.JumpPowerUp.Active)
		{
			jumpPowerUp.Reset(Game.Economy.JumpPowerUpPrice, Game.Economy.JumpPowerUpAffordable);
			jumpPowerUp.Show();

			// The jump button claims the right input area and the magnet button the left one; both
			// are released in HidePowerUpButtons or after a purchase.
			Game.Input.ExcludeRightArea = true;

			// Tutorial texts only appear while the tutorial object is active, which
			// PrepareGameHandler decides.
			if (powerUpsTutorial.gameObject.activeInHierarchy)
			{
				powerJumpTutorialText.Reset();
				powerJumpTutorialText.Show();
			}
		}

		if (!Game.Player.Magnet.Active)
		{
			magnetPowerUp.Reset(Game.Economy.MagnetPowerUpPrice, Game.Economy.MagnetPowerUpAffordable);
			magnetPowerUp.Show();

			Game.Input.ExcludeLeftArea = true;

			if (powerUpsTutorial.gameObject.activeInHierarchy)
			{
				magnetTutorialText.Reset();
				magnetTutorialText.Show();
			}
		}

		if (powerUpsTutorial.gameObject.activeInHierarchy)
		{
			powerUpsTutorialText.Reset();
			powerUpsTutorialText.Show();
		}
	}

	private void HidePowerUpButtons()
	{
		jumpPowerUp.Hide();
		magnetPowerUp.Hide();

		if (powerUpsTutorial.gameObject.activeInHierarchy)
		{
			powerUpsTutorialText.Hide();
			magnetTutorialText.Hide();
			powerJumpTutorialText.Hide();
		}

		// Clears both areas at once, even for a button that was never shown.
		Game.Input.ExcludeRightArea = Game.Input.ExcludeLeftArea = false;
	}

	private void RoundChangedHandler()
	{
		starsText.text = "" + Game.Round.StarsCollected;
		heightText.text = "" + Game.Round.HeightRounded;
	}

	private void LevelChangedHandler()
	{
		UpdateLevelInfo();
	}

	private void UpdateLevelInfo()
	{
		// Difficulty is read only once Game is initialized; the level line joins the level name
		// and current music track with a newline.
		if (Game.Initialized)
			difficultyText.text = "" + Game.Level.Provider.CurrentDifficulty;

		if (Game.Level.CurrentLevel != null)
			levelText.text = Game.Level.CurrentLevel.Info.name + "\n" + Game.Audio.currentMusic;
	}

	private void InputActionHandler(InputActionType actionType)
	{
		// Cancel pauses only in Running or Prepared; in any other state it is ignored.
		if (Game.State != GameState.Running && Game.State != GameState.Prepared) return;

		if (actionType == InputActionType.Cancel)
		{
			OnPause();
		}
	}

	public void OnPause()
	{
		Game.Audio.PlayButtonClick();
		Game.Controller.PauseGame();
	}

	public void OnMagnetPowerUp()
	{
		// Ignored while a magnet is already active, so repeated taps can't buy twice.
		if (Game.Player.Magnet.Active) return;

		Game.Audio.PlayButtonClick();

		// The purchase returns false when it can't be paid. In that case the default flowers item
		// is offered instead, and the button and input area stay as they are.
		if (Game.Economy.BuyMagnetPowerUp())
		{
			Game.Player.Magnet.Active = true;
			Game.Audio.PlayMagnetActivation();

			magnetPowerUp.Hide();
			magnetTutorialText.Hide();
			Game.Input.ExcludeLeftArea = false;
				
			Game.Round.UseMagnet();
			Game.Reporting.ReportMagnetPowerUp();
		}
		else
		{
			buyFlowersPopUp.Show(Game.Shop.DefaultFlowersShopItem);
		}
	}

	public void OnJumpPowerUp()
	{
		// Same flow as the magnet, except activation goes through PreparePowerJump and the right
		// input area is released.
		if (Game.Player.JumpPowerUp.Active) return;

		Game.Audio.PlayButtonClick();

		if (Game.Economy.BuyJumpPowerUp())
		{
			Game.Player.PreparePowerJump();

			jumpPowerUp.Hide();
			powerJumpTutorialText.Hide();
			Game.Input.ExcludeRightArea = false;
				
			Game.Round.UsePowerJump();
			Game.Reporting.ReportJumpPowerUp();
		}
		else
		{
			buyFlowersPopUp.Show(Game.Shop.DefaultFlowersShopItem);
		}
	}
}
