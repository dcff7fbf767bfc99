using UnityEngine;

/// <summary>
/// Too few flowers: offers a flower pack from the shop, or only says so
/// </summary>
public class BuyFlowersPopUp : MonoBehaviour
{
	[SerializeField]
	private ShopMenuItem shopMenuItem;

	private void Awake()
	{
		shopMenuItem.BuyEvent += BuyHandler;
	}

	public void Show(ShopItem item)
	{
		gameObject.SetActive(true);
		shopMenuItem.gameObject.SetActive(item != null);

		if (item != null)
		{
			shopMenuItem.SetShopItem(item);
		}
	}

	public void OnClose()
	{
		Game.Audio.PlayButtonClick();
		gameObject.SetActive(false);
	}

	private void BuyHandler(ShopItem item)
	{
		Game.Shop.Buy(item);
		gameObject.SetActive(false);
	}
}
