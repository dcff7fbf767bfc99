/*
 * Runs the main menu screen. If the game is not yet initialized, it spawns the game prefab and
 * waits for the ApplicationReady message before setting up. Setup hides the curtain, fits the
 * camera width to the canvas, resets time scale and audio, schedules the flower bloom and
 * waterfall sound, and subscribes to input and sound-toggle messages. OnDestroy removes every
 * subscription. Each button handler ignores clicks while animating, plays a click, then starts
 * HideAndInvoke with the navigation target.
 */
using DG.Tweening;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : CurtainMenu
{
    [SerializeField]
    private GameObject gamePrefab;

    [SerializeField]
    private Flower flower;

    [SerializeField]
    private Text debugText;

    [SerializeField]
    private AdvancedAudioSource waterfallSound;

    [SerializeField]
    private GameCamera camera;

    protected override void Start()
    {
        // When Game is already initialized, setup runs at once. Otherwise the observer is added
        // before the prefab is instantiated, so a ready message sent while the prefab initializes
        // is still received.
        if (Game.Initialized)
            ApplicationReadyHandler();
        else
        {
            MessageKit.addObserver(MessageType.ApplicationReady, ApplicationReadyHandler);
            Instantiate(gamePrefab);
        }
    }

    private void ApplicationReadyHandler()
    {
        curtain.Hide();
        Resize();
        UpdateUI();
        Time.timeScale = 1.0f;
        Game.Audio.SetNormalSound();
        Game.Audio.PlayMenuMusic();
        // The flower blooms six seconds after setup, and the waterfall starts after one second.
        InvokeDelayed(6.0f, BloomFlower, false);
        InvokeDelayed(1.0f, PlayWaterfallSound, true);
        MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
        MessageKit<bool>.addObserver(MessageType.SoundEnabledChanged, SoundEnabledChangedHandler);
    }

    private void PlayWaterfallSound()
    {
        // The sound setting is checked here because this method is also the path used when sound
        // is switched back on.
        if (!Game.Settings.SoundEnabled)
            return;
        waterfallSound.Play(5.0f);
    }

    private void SoundEnabledChangedHandler(bool soundEnabled)
    {
        if (soundEnabled)
            PlayWaterfallSound();
        else
            waterfallSound.Stop();
    }

    private void BloomFlower()
    {
        flower.Bloom(false);
    }

    private void Resize()
    {
        Canvas canvas = GetComponentInParent<Canvas>();
        CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();

        Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;
        // Camera width scales with the ratio of actual to reference canvas width. For example,
        // startWidth 10 with a 1080-wide canvas and a 720 reference gives 15.
        camera.Size.Width = camera.startWidth * canvasSize.x / scaler.referenceResolution.x;
    }

    private void OnDestroy()
    {
        MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
        // ApplicationReady is removed too, which covers a menu destroyed before the ready message
        // arrived.
        MessageKit.removeObserver(MessageType.ApplicationReady, ApplicationReadyHandler);
        MessageKit<bool>.removeObserver(MessageType.SoundEnabledChanged, SoundEnabledChangedHandler);
    }

    private void UpdateUI()
    {
        Game.Colors.SetDefault();
    }

    private void InputActionHandler(InputActionType actionType)
    {
        // Input is dropped during transitions. Exit is the only action handled here, and it quits
        // the application.
        if (animating)
            return;
        if (actionType == InputActionType.Exit)
        {
            Application.Quit();
        }
    }

    protected override void OnHiding()
    {
        base.OnHiding();
        // The waterfall is stopped with an argument of 1.0 as the menu starts hiding.
        waterfallSound.Stop(1.0f);
    }


    public void OnPlay()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        // While the tutorial is due, character 0 is forced and play goes to the intro. Otherwise
        // play opens player selection.
        if (Game.Settings.ShowTutorial)
        {
            Game.Settings.SelectedCharacter = 0;
            StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToIntro));
        }
        else
        {
            StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToPlayerSelection));
        }
    }

    public void OnProfile()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToProfile));
    }

    public void OnOptions()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToOptions));
    }

    public void OnShop()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToShop));
    }
}
