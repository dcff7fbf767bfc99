/*
 * Shop screen: on Start it creates one ShopMenuItem per shop item inside the items container,
 * named by the item id, and routes each item's buy event through a click sound to Game.Shop.Buy.
 * It also sets the time scale back to 1, listens for the Back input action until destroyed, and
 * rewrites the flowers count every frame.
 */
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : CurtainMenu
{
    [SerializeField]
    private Text flowersText;

    [SerializeField]
    private ShopMenuItem itemPrefab;

    [SerializeField]
    private RectTransform itemsContainer;

    protected override void Start()
    {
        base.Start();

        foreach (ShopItem item in Game.Shop.Items)
        {
            ShopMenuItem menuItem = Instantiate(itemPrefab, itemsContainer);
            menuItem.name = item.Info.Id;
            menuItem.SetShopItem(item);
            menuItem.BuyEvent += BuyHandler;
        }

        Time.timeScale = 1.0f;
        Game.Audio.SetNormalSound();

        MessageKit<InputActionType>.addObserver(MessageType.InputAction, InputActionHandler);
    }

    private void OnDestroy()
    {
        MessageKit<InputActionType>.removeObserver(MessageType.InputAction, InputActionHandler);
    }

    private void Update()
    {
        flowersText.text = Game.Profile.Flowers.ToString();
    }

    private void InputActionHandler(InputActionType actionType)
    {
        if (actionType == InputActionType.Back)
        {
            OnMainMenu();
        }
    }

    private void BuyHandler(ShopItem item)
    {
        Game.Audio.PlayButtonClick();
        Game.Shop.Buy(item);
    }

    public void OnMainMenu()
    {
        // Presses are ignored while the curtain animates, so navigation is not started twice.
        if (animating)
            return;

        Game.Audio.PlayButtonClick();
        StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToMenu));
    }
}
