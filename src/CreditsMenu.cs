/*
 * Runs the credits screen: Start sets time scale to 1 and normal sound, then observes input
 * actions so that Cancel goes back to options. Every button handler does nothing while animating
 * is set and plays a click first. The observer added in Start is removed in OnDestroy.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsMenu : CurtainMenu
{
	[SerializeField]
	private ScrollRect scroller;

	protected override void Start()
	{
		base.Start();

		UpdateUI();
		// Sets full game speed for this screen, whatever value it held before.
		Time.timeScale = 1f;
		Game.Audio.SetNormalSound();

		MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
	}

	private void OnDestroy()
	{
		MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
	}

	private void UpdateUI()
	{
	}

	private void InputActionHandler(InputActionType actionType)
	{
		if (animating) return;

		if (actionType == InputActionType.Cancel)
		{
			OnOptions();
		}
	}

	private void NavigateToFacebook()
	{
		Application.OpenURL("https://www.facebook.com/CyleVel");
	}

	private void NavigateToTwitter()
	{
		Application.OpenURL("https://twitter.com/CyleVel");
	}

	public void OnOptions()
	{
		if (animating) return;

		Game.Audio.PlayButtonClick();
		StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToOptions));
	}

	public void OnFacebook()
	{
		if (animating) return;

		Game.Audio.PlayButtonClick();
		// The page opens 0.35 seconds after the click sound starts rather than at once.
		InvokeDelayed(0.35f, NavigateToFacebook, true);
	}

	public void OnTwitter()
	{
		if (animating) return;

		Game.Audio.PlayButtonClick();
		InvokeDelayed(0.35f, NavigateToTwitter, true);
	}
}
