/*
 * Shows and edits the player's options: sound, music, social login, tutorial reset, restore
 * purchases and credits. Start fills the panel from the profile, settings and social state, resets
 * time scale and audio, and subscribes to input and login-change messages. OnDestroy removes those
 * subscriptions. Toggle handlers change the stored setting and then rebuild the whole panel
 * through UpdateUI, so the buttons always mirror stored state. Login changes are shown only when
 * LoggedInChanged arrives or UpdateUI runs.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : CurtainMenu
{
    [SerializeField]
    private Text flowersText;

    [SerializeField]
    private ToggleImageButton soundButton;

    [SerializeField]
    private ToggleImageButton musicButton;

    [SerializeField]
    private ToggleImageButton loginButton;

    [SerializeField]
    private Text logInText;

    [SerializeField]
    private Text logOutText;

    [SerializeField]
    private RectTransform loginContainer;

    [SerializeField]
    private RectTransform restorePurchasesContainer;

    [SerializeField]
    private RectTransform resetTutorialContainer;

    protected override void Start()
    {
        base.Start();

        UpdateUI();
        Time.timeScale = 1.0f;
        Game.Audio.SetNormalSound();

        MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
        MessageKit<bool>.addObserver(MessageType.LoggedInChanged, LoggedInChangedHandler);
    }

    private void OnDestroy()
    {
        MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
        MessageKit<bool>.removeObserver(MessageType.LoggedInChanged, LoggedInChangedHandler);
    }

    /// <summary>
    /// Everything here is read back from stored state, so it is safe to call after any change.
    /// </summary>
    private void UpdateUI()
    {
        flowersText.text = Game.Profile.Flowers.ToString();
        soundButton.On = Game.Settings.SoundEnabled;
        musicButton.On = Game.Settings.MusicEnabled;
        LoggedInChangedHandler(Game.Social.LoggedIn);
        // Reset tutorial appears only after the tutorial has been played and while it is not
        // already forced. Pressing it sets ForceTutorial, so this line hides the option again.
        resetTutorialContainer.gameObject.SetActive(Game.Profile.TutorialPlayed && !Game.Settings.ForceTutorial);
        // In this code the login row is always shown and restore purchases is always hidden.
        loginContainer.gameObject.SetActive(true);
        restorePurchasesContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// This is called directly by UpdateUI with the current login state, as well as by the message.
    /// The login button's On is the inverse of loggedIn, and exactly one of the two labels is
    /// visible.
    /// </summary>
    private void LoggedInChangedHandler(bool loggedIn)
    {
        loginButton.On = !loggedIn;
        logInText.gameObject.SetActive(!loggedIn);
        logOutText.gameObject.SetActive(loggedIn);
    }

    private void InputActionHandler(InputActionType actionType)
    {
        if (animating)
            return;

        if (actionType == InputActionType.Exit)
        {
            // Exit acts like the back button and returns to the main menu.
            OnMainMenu();
        }
    }

    public void OnMainMenu()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToMenu));
    }

    public void OnToggleSound()
    {
        if (animating)
            return;

        Game.Settings.ToggleSound();
        Game.Audio.PlayButtonClick();
        UpdateUI();
    }

    public void OnToggleMusic()
    {
        if (animating)
            return;

        Game.Settings.ToggleMusic();
        Game.Audio.PlayButtonClick();
        UpdateUI();
    }

    public void OnLogin()
    {
        if (animating)
            return;

        // The UI is not updated here; the new state is shown when LoggedInChanged is published.
        Game.Audio.PlayButtonClick();
        if (Game.Social.LoggedIn)
        {
            Game.Social.LogOut();
        }
        else
        {
            Game.Social.LogIn(null);
        }
    }

    public void OnRestorePurchases()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        Game.Shop.RestorePurchases();
    }

    public void OnResetTutorial()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        Game.Settings.ForceTutorial = true;
        UpdateUI();
    }

    public void OnCredits()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToCredits));
    }
}
