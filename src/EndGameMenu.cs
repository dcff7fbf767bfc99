/*
 * Shows the end-of-round results panel, whose active state follows the game state. Start applies
 * the current state once and then observes changes. Each arrival of Ended submits the score to the
 * profile, passes the report to achievements, and reveals the values in timed steps through
 * ShowScore. Restart and main-menu set animating to block repeated presses, then offer an ad
 * first. Cancel reaches OnMainMenu both through the input-action message and through a direct poll
 * in LateUpdate.
 */
using System.Collections;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class EndGameMenu : Menu
{
	[SerializeField]
	private Text heightText;

	[SerializeField]
	private Text starsText;

	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private GameObject newBestHeight;

	[SerializeField]
	private GameObject newBestStars;

	[SerializeField]
	private GameObject newBestScore;

	[SerializeField]
	private Text flowersText;

	[SerializeField]
	private GameObject flowersIcon;

	[SerializeField]
	private ToggleImageButton soundButton;

	private void Start()
	{
		// Runs the handler once at startup so the panel is shown or hidden correctly before any
		// change message arrives.
		GameStateChangedHandler(Game.State);

		MessageKit<GameState>.addObserver(MessageType.GameStateChanged, GameStateChangedHandler);
		MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
	}

	private void UpdateUI(ProfileManager.RoundReport roundReport)
	{
		heightText.text = roundReport.height.ToString();
		starsText.text = roundReport.stars.ToString();
		scoreText.text = roundReport.score.ToString();
		flowersText.text = "x" + roundReport.flowers;

		soundButton.On = Game.Settings.SoundEnabled;
	}

	private void OnDestroy()
	{
		MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, GameStateChangedHandler);
		MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
	}

	private void InputActionHandler(InputActionType actionType)
	{
		if (animating) return;

		// The observer stays registered while the panel is inactive, so actions outside the Ended
		// state are dropped here.
		if (Game.State != GameState.Ended) return;

		if (actionType == InputActionType.Cancel)
		{
			OnMainMenu();
		}
	}

	public void OnRestart()
	{
		if (animating) return;

		Game.Audio.PlayButtonClick();

		// Set before the ad so further presses and Cancel input are ignored;
		// GameStateChangedHandler clears it on the next Ended state.
		animating = true;

		// The restart lambda goes to TryShowAd; when that returns false, the restart runs directly
		// here instead.
		if (!Game.Ads.TryShowAd(() => Game.Controller.RestartGame()))
		{
			Game.Controller.RestartGame();
		}
	}

	public void OnMainMenu()
	{
		if (animating) return;

		Game.Audio.PlayButtonClick();

		animating = true;

		if (!Game.Ads.TryShowAd(() => Game.Navigation.ExitGameToMenu()))
		{
			Game.Navigation.ExitGameToMenu();
		}
	}

	public void OnToggleSound()
	{
		Game.Settings.ToggleSound();
		soundButton.On = Game.Settings.SoundEnabled;

		Game.Audio.PlayButtonClick();
	}

	/// <summary>
	/// Unity skips LateUpdate on inactive objects, so this poll only works while the panel is
	/// shown. If both this and the input message fire, the animating guard in OnMainMenu stops the
	/// second call.
	/// </summary>
	private void LateUpdate()
	{
		if (Input.GetButtonUp("Cancel"))
		{
			OnMainMenu();
		}
	}

	private void GameStateChangedHandler(GameState gameState)
	{
		bool isVisible = gameState == GameState.Ended;

		gameObject.SetActive(isVisible);

		if (isVisible)
		{
			// SubmitScore runs on every transition into Ended, and its report feeds achievements,
			// the texts and the reveal.
			var roundReport = Game.Profile.SubmitScore();

			Game.Achievements.GameEndedHandler(roundReport);

			UpdateUI(roundReport);
			// UpdateUI fills the texts first; ShowScore then hides them and reveals each in turn.
			StartCoroutine(ShowScore(roundReport));
			animating = false;
		}
	}

	/// <summary>
	/// Timeline from start: height fades in at 0.3 s over 0.2 s, its best badge appears at 0.4 s,
	/// stars at 0.7 s and 0.8 s, score at 1.1 s and 1.2 s, and flowers fade in at 1.5 s.
	/// </summary>
	private IEnumerator ShowScore(ProfileManager.RoundReport roundReport)
	{
		heightText.gameObject.SetActive(false);
		newBestHeight.SetActive(false);
		starsText.gameObject.SetActive(false);
		newBestStars.SetActive(false);
		scoreText.gameObject.SetActive(false);
		newBestScore.SetActive(false);

		string flowersString = "x" + roundReport.flowers;
		// For example, 5 flowers and 2 additional flowers display as "x5 +2".
		if (roundReport.additionalFlowers > 0)
		{
			flowersString += " +" + roundReport.additionalFlowers;
		}

		flowersText.text = flowersString;
		// The flowers text stays active but transparent until the final fade.
		flowersText.color = flowersText.color.SetA(0f);

		var fadeInDuration = 0.2f;

		yield return new WaitForSeconds(0.3f);

		heightText.text = roundReport.height.ToString();
		heightText.color = heightText.color.SetA(0f);
		heightText.gameObject.SetActive(true);
		heightText.DOFade(1f, fadeInDuration);

		yield return new WaitForSeconds(0.1f);

		newBestHeight.SetActive(roundReport.isBestHeight);

		yield return new WaitForSeconds(0.3f);

		starsText.text = roundReport.stars.ToString();
		starsText.color = starsText.color.SetA(0f);
		starsText.gameObject.SetActive(true);
		starsText.DOFade(1f, fadeInDuration);

		yield return new WaitForSeconds(0.1f);

		newBestStars.SetActive(roundReport.isBestStars);

		yield return new WaitForSeconds(0.3f);

		scoreText.text = roundReport.score.ToString();
		scoreText.color = scoreText.color.SetA(0f);
		scoreText.gameObject.SetActive(true);
		scoreText.DOFade(1f, fadeInDuration);

		yield return new WaitForSeconds(0.1f);

		newBestScore.SetActive(roundReport.isBestScore);

		yield return new WaitForSeconds(0.3f);

		flowersText.DOFade(1f, fadeInDuration);
	}
}
