/*
 * Shows only while the game is Killed, and refreshes the revive price and whether an ad can be
 * offered each time it opens. Each choice sets animating, so one tap decides; it clears only when
 * Killed comes again.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After a revivable fall: revive for flowers, revive by a rewarded ad, or end the round
/// </summary>
public class ReviveMenu : Menu
{
    [SerializeField]
    private Text priceText;

    [SerializeField]
    private GameObject adButton;

    [SerializeField]
    private BuyFlowersPopUp buyFlowersPopUp;

    void Start()
    {
        // Sets visibility from the current state before any change arrives.
        GameStateChangedHandler(Game.State);
        MessageKit<GameState>.addObserver(MessageType.GameStateChanged, GameStateChangedHandler);
    }

    private void OnDestroy()
    {
        MessageKit<GameState>.removeObserver(MessageType.GameStateChanged, GameStateChangedHandler);
    }

    private void UpdateUI()
    {
        priceText.text = Game.Economy.RevivePrice.ToString();
        adButton.SetActive(Game.Ads.IsRewardedAdReady());
    }

    public void OnReviveForFlowers()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();

        if (Game.Economy.BuyRevive())
        {
            animating = true;
            Game.Controller.Revive();
        }
        else
        {
            // With too few flowers, the pop-up offers the default flower pack and animating stays
            // clear, so the player can choose again.
            buyFlowersPopUp.Show(Game.Shop.DefaultFlowersShopItem);
        }
    }

    public void OnReviveForAd()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        animating = true;
        // Revive and EndGame are the callbacks handed to the ad.
        Game.Ads.ShowRewardedAd(Game.Controller.Revive, Game.Controller.EndGame);
    }

    public void OnEnd()
    {
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        animating = true;
        Game.Controller.EndGame();
    }

    private void GameStateChangedHandler(GameState gameState)
    {
        if (gameState == GameState.Killed)
        {
            animating = false;
            gameObject.SetActive(true);
            UpdateUI();
        }
        else
            gameObject.SetActive(false);
    }
}
