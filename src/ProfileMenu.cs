/*
 * Shows the profile's flowers and best results, filled once in Start, with buttons to return to
 * the main menu or open achievements and leaderboards. The back key does the same as the main menu
 * button.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

public class ProfileMenu : CurtainMenu
{
    [SerializeField]
    private Text flowersText;

    [SerializeField]
    private Text bestScoreText;

    [SerializeField]
    private Text bestHeightText;

    [SerializeField]
    private Text bestStarsText;

    [SerializeField]
    private Text bestFlowersText;

    protected override void Start()
    {
        base.Start();

        UpdateUI();
        // Time scale and sound are reset on entry, whatever state the scene before left them in.
        Time.timeScale = 1.0f;
        Game.Audio.SetNormalSound();

        MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
    }

    private void OnDestroy()
    {
        MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
    }

    private void UpdateUI()
    {
        flowersText.text = Game.Profile.Flowers.ToString();
        bestScoreText.text = Game.Profile.BestScore.ToString();
        bestHeightText.text = Game.Profile.BestHeight.ToString();
        bestStarsText.text = Game.Profile.BestStars.ToString();
        bestFlowersText.text = Game.Profile.BestFlowers.ToString();
    }

    private void InputActionHandler(InputActionType actionType)
    {
        if (actionType == InputActionType.Back)
        {
            OnMainMenu();
        }
    }

    public void OnMainMenu()
    {
        // Ignored while animating is set, so taps during a transition do nothing.
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        // The navigation runs as the action passed to HideAndInvoke, not at once.
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToMenu));
    }

    public void OnAchievements()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        // These open on top and leave this menu where it is.
        Game.Achievements.ShowAchievements();
    }

    public void OnLeaderboard()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        Game.Leaderboards.ShowLeaderboard();
    }
}
