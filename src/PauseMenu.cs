/*
 * Pause overlay that is visible only while the game state is Paused. Start applies the current
 * state before subscribing, so a pause that happened earlier is still shown. State changes then
 * toggle the object's active flag. While inactive, the observers stay registered, which is why
 * input is filtered by game state. Leaving for the menu tries an ad first and exits either through
 * its callback or directly.
 */
using Prime31.MessageKit;
using UnityEngine;

public class PauseMenu : Menu
{
    [SerializeField]
    private ToggleImageButton soundButton;

    void Start()
    {
        GameStateChangedHandler(Game.State);
        MessageKit<GameState>.addObserver(MessageType.GameStateChanged, GameStateChangedHandler);
        MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
        UpdateUI();
        // This runs after GameStateChangedHandler may have set animating, so the first display
        // takes input at once.
        animating = false;
    }

    private void OnDestroy()
    {
        MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, GameStateChangedHandler);
        MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
    }

    private void UpdateUI()
    {
        soundButton.On = Game.Settings.SoundEnabled;
    }

    public void OnResume()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        // The game resumes 0.35 seconds after the click.
        InvokeDelayed(0.35f, Game.Controller.ResumeGame, true);
    }

    public void OnMainMenu()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        // Set before the ad so that further clicks and Exit presses are ignored while leaving.
        animating = true;

        // If TryShowAd returns true, exiting is left to the callback. If it returns false, the
        // exit happens immediately below.
        if (!Game.Ads.TryShowAd(delegate ()
        {
            Game.Navigation.ExitGameToMenu();
        }))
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

    private void InputActionHandler(InputActionType actionType)
    {
        if (animating)
            return;

        // Needed because the handler stays subscribed while the menu is inactive during play.
        if (Game.State != GameState.Paused)
            return;
        if (actionType == InputActionType.Exit)
        {
            OnMainMenu();
        }
    }

    private void GameStateChangedHandler(GameState gameState)
    {
        if (gameState == GameState.Paused)
        {
            animating = true;
            gameObject.SetActive(true);
            InvokeDelayed(0.1f, Showed);
        }
        else
            gameObject.SetActive(false);
    }

    private void Showed()
    {
    }
}
