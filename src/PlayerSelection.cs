/*
 * Character selection carousel. Start clamps the saved choice into range, creates one menu
 * animation per character (all hidden except the selected one) and subscribes to swipes and input.
 * Changing the choice slides two containers at once: the new animation is placed in the spare
 * container off-screen and tweened to the centre while the current container slides out the other
 * way. On completion the two container references swap and the outgoing one is cleared. The
 * animating flag blocks every input during the slide. Buying, playing and leaving are handled by
 * the button methods.
 */
using DG.Tweening;
using Prime31.MessageKit;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerSelection : CurtainMenu
{
    [SerializeField]
    private BackgroundSwitcher backgroundSwitcher;

    [SerializeField]
    private Text flowersText;

    [SerializeField]
    private Text characterNameText;

    [SerializeField]
    private Swiper swiper;

    [SerializeField]
    private GameObject previousButton;

    [SerializeField]
    private GameObject nextButton;

    [SerializeField]
    private GameObject powerUpsText;

    [SerializeField]
    private GameObject magnetIcon;

    [SerializeField]
    private GameObject powerJumpIcon;

    [SerializeField]
    private GameObject flowersForFirefliesPowerUp;

    [SerializeField]
    private RippleButton playButton;

    [SerializeField]
    private AmountRippleButton buyButton;

    [SerializeField]
    private RectTransform characterContainer;

    [SerializeField]
    private RectTransform otherCharacterContainer;

    [SerializeField]
    private BuyFlowersPopUp buyFlowersPopUp;

    [SerializeField]
    private float animationTime;

    [SerializeField]
    private Ease animationEase;

    [SerializeField]
    private bool alwaysShowIntro;

    /// <summary>
    /// Index into Game.Profile.Characters, kept within 0 to Count - 1.
    /// </summary>
    private int selectedCharacter;
    private Vector2 currentCharacterImagePosition;
    /// <summary>
    /// Only the absolute x of this value is used as the slide distance, and its y is kept for both
    /// tween targets.
    /// </summary>
    private Vector2 nextCharacterImagePosition;

    /// <summary>
    /// One instance per character, indexed like Game.Profile.Characters.
    /// </summary>
    private GameObject[] characterAnimations;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        Time.timeScale = 1.0f;
        // A saved index outside the list is clamped. For example, 7 with four characters becomes
        // 3, and -1 becomes 0.
        selectedCharacter = Mathf.Clamp(Game.Settings.SelectedCharacter, 0, Game.Profile.Characters.Count - 1);
        UpdateUI();
        PrepareCharacterSelection();
        swiper.SwipedListeners += SwipedHandler;
        MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
    }

    private void OnDestroy()
    {
        MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
    }

    private void UpdateUI()
    {
        flowersText.text = Game.Profile.Flowers.ToString();

        // Arrows are hidden at the ends of the list.
        previousButton.SetActive(selectedCharacter > 0);
        nextButton.SetActive(selectedCharacter < Game.Profile.Characters.Count - 1);

        PlayerCharacterInfo characterInfo = Game.Profile.GetCharacter(selectedCharacter);
        // Play and buy are mutually exclusive: play shows for available characters, and buy shows
        // for all others.
        playButton.gameObject.SetActive(characterInfo.Available);

        buyButton.Amount = characterInfo.cost.Value.ToString();
        buyButton.Affordable = Game.Economy.IsCharacterAffordable(selectedCharacter);
        buyButton.gameObject.SetActive(!characterInfo.Available);

        // If either cheaper power-up flag is set, the label and matching icons show and the
        // fireflies item is hidden. Otherwise only the fireflies item can show, according to its
        // own flag.
        if (characterInfo.cheaperMagnetPowerUp || characterInfo.cheaperJumpPowerUp)
        {
            powerUpsText.SetActive(true);
            magnetIcon.SetActive(characterInfo.cheaperMagnetPowerUp);
            powerJumpIcon.SetActive(characterInfo.cheaperJumpPowerUp);
            flowersForFirefliesPowerUp.SetActive(false);
        }
        else
        {
            powerUpsText.SetActive(false);
            magnetIcon.SetActive(false);
            powerJumpIcon.SetActive(false);
            flowersForFirefliesPowerUp.SetActive(characterInfo.flowersForFirefliesPowerUp);
        }
    }

    private void PrepareCharacterSelection()
    {
        List<PlayerCharacterInfo> characters = Game.Profile.Characters;

        // Every animation is created up front and left inactive. They are parented into a
        // container only when shown.
        characterAnimations = new GameObject[characters.Count];

        for (int i = 0; i < characters.Count; i++)
        {
            characterAnimations[i] = Instantiate(characters[i].menuAnimation);
            characterAnimations[i].GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            characterAnimations[i].SetActive(false);
        }

        PlayerCharacterInfo characterInfo = Game.Profile.Characters[selectedCharacter];

        characterNameText.text = characterInfo.name.ToUpper();

        // SetParent with false keeps the local layout, and only the selected animation goes into
        // the visible container now.
        characterAnimations[selectedCharacter].transform.SetParent(characterContainer, false);
        characterAnimations[selectedCharacter].SetActive(true);

        RectTransform rt = GetComponent<RectTransform>();

        currentCharacterImagePosition = characterContainer.anchoredPosition;
        // The slide distance comes from the current position and this panel's width via AddX.
        nextCharacterImagePosition = currentCharacterImagePosition.AddX(rt.sizeDelta.x);
        backgroundSwitcher.InitBackgroundColor(selectedCharacter);
    }

    private void InputActionHandler(InputActionType actionType)
    {
        if (animating)
            return;

        if (actionType == InputActionType.Exit)
        {
            Game.Audio.PlayButtonClick();
            OnMainMenu();
        }
    }

    private void SwipedHandler(Direction.Planar direction)
    {
        if (animating)
            return;
        switch (direction)
        {
            case Direction.Planar.Left:
                // A left swipe advances to the next character and a right swipe goes back. A click
                // plays only if the index actually changed.
                if (SelectNext())
                    Game.Audio.PlayButtonClick();
                break;
            case Direction.Planar.Right:
                if (SelectPrevious())
                    Game.Audio.PlayButtonClick();
                break;
        }
    }

    private bool SelectPrevious()
    {
        if (selectedCharacter <= 0)
            return false;

        SelectCharacter(selectedCharacter - 1);
        return true;
    }

    private bool SelectNext()
    {
        if (selectedCharacter >= Game.Profile.Characters.Count - 1)
            return false;

        SelectCharacter(selectedCharacter + 1);
        return true;
    }

    private void SelectCharacter(int index)
    {
        animating = true;
        // Moving to a higher index gives Right. With a slide distance of 720, the new container
        // starts at x 720 and the current one moves to x -720; going lower mirrors both.
        Direction.Horizontal direction = index > selectedCharacter ? Direction.Horizontal.Right : Direction.Horizontal.Left;
        float otherPosition = Mathf.Abs(nextCharacterImagePosition.x) * (direction == Direction.Horizontal.Right ? 1.0f : -1.0f);
        float currentPosition = Mathf.Abs(nextCharacterImagePosition.x) * (direction == Direction.Horizontal.Right ? -1.0f : 1.0f);

        // The index changes before UpdateUI, so the buttons reflect the new character while the
        // slide runs.
        selectedCharacter = index;
        PlayerCharacterInfo characterInfo = Game.Profile.Characters[selectedCharacter];
        characterNameText.text = characterInfo.name.ToUpper();

        UpdateUI();

        backgroundSwitcher.SwitchBackgroundColor(selectedCharacter);

        characterAnimations[selectedCharacter].transform.SetParent(otherCharacterContainer, false);
        // The position is reset after reparenting so the animation sits at the container's anchor.
        characterAnimations[selectedCharacter].GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        characterAnimations[selectedCharacter].SetActive(true);

        otherCharacterContainer.anchoredPosition = nextCharacterImagePosition.SetX(otherPosition);
        // Only the incoming tween carries the completion callback. Both tweens use the same time
        // and ease, so they finish together.
        otherCharacterContainer.DOAnchorPos(currentCharacterImagePosition, animationTime).SetEase(animationEase).OnComplete(CharacterSelectedHandler);

        characterContainer.DOAnchorPos(nextCharacterImagePosition.SetX(currentPosition), animationTime).SetEase(animationEase);

        otherCharacterContainer.gameObject.SetActive(true);
    }

    private void CharacterSelectedHandler()
    {
        // After the swap, characterContainer again names the visible container and the other one
        // becomes the spare for the next slide.
        RectTransform temp = characterContainer;
        characterContainer = otherCharacterContainer;
        otherCharacterContainer = temp;

        // Deactivating every child hides the previous animation. It stays parented here until
        // selected again, when it is moved back out.
        for (int i = 0; i < otherCharacterContainer.childCount; i++)
            otherCharacterContainer.GetChild(i).gameObject.SetActive(false);

        otherCharacterContainer.gameObject.SetActive(false);
        animating = false;
    }

    public void OnPrevious()
    {
        if (animating)
            return;

        if (SelectPrevious())
            Game.Audio.PlayButtonClick();
    }

    public void OnNext()
    {
        if (animating)
            return;

        if (SelectNext())
            Game.Audio.PlayButtonClick();
    }

    public void OnPlay()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        // The choice is stored before leaving, whichever scene follows.
        Game.Settings.SelectedCharacter = selectedCharacter;
        if (alwaysShowIntro)
        {
            StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToIntro));
        }
        else
        {
            StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToGame));
        }
    }

    public void OnBuy()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        // On failure, the buy flowers pop-up opens instead. On success, the panel is refreshed to
        // show the new availability and the purchase is reported.
        if (Game.Economy.BuyCharacter(selectedCharacter))
        {
            Debug.Log("character bought");
            UpdateUI();
            Game.Reporting.ReportCharacterBought(selectedCharacter);
        }
        else
        {
            Debug.Log("not enough flowers");
            buyFlowersPopUp.Show(null);
        }
    }

    public void OnMainMenu()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToMenu));
    }

    public void OnParamsManipulator()
    {
        Game.Audio.PlayButtonClick();
        Game.Settings.SelectedCharacter = selectedCharacter;
        // Loads the scene directly after storing the choice, without the hide transition.
        SceneManager.LoadScene("ParamsManipulatorScene", LoadSceneMode.Single);
    }

    public void OnSellCharacter()
    {
        Game.Audio.PlayButtonClick();
        // Character 0 can never be sold.
        if (selectedCharacter == 0)
            return;
        Game.Profile.SellCharacter(selectedCharacter);
        UpdateUI();
    }
}
