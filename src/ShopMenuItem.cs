/*
 * Shows one shop item's description and price and raises BuyEvent with that item when OnBuy is
 * called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopMenuItem : MonoBehaviour
{
	public delegate void BuyHandler(ShopItem shopItem);

	[SerializeField]
	private Text amountText;
		
	[SerializeField]
	private RectTransform iconRectTransform;

	[SerializeField]
	private AmountRippleButton amountButton;

	public event BuyHandler BuyEvent;

	private ShopItem shopItem;
	private float iconMargin;

	private void Awake()
	{
		// Measures the gap between the label's right edge and the icon as laid out in the editor;
		// for example, text at x 10, width 100 and icon at x 125 give a margin of 15.
		iconMargin = iconRectTransform.anchoredPosition.x -
		             amountText.preferredWidth -
		             amountText.rectTransform.anchoredPosition.x;
	}

	public void SetShopItem(FlowersShopItem shopItem)
	{
		this.shopItem = shopItem;

		amountText.text = shopItem.Description.ToUpper() + " x";
		// Moves the icon so it keeps the same gap after the new, possibly wider, text.
		iconRectTransform.anchoredPosition = VectorUtils.SetX(iconRectTransform.anchoredPosition,
			amountText.rectTransform.anchoredPosition.x + amountText.preferredWidth + iconMargin);

		amountButton.Amount = "$" + shopItem.Amount;
	}

	public void SetShopItem(ShopItem shopItem)
	{
		// An exact type check, so a subclass of FlowersShopItem takes the generic path, which
		// hides the icon and shows the amount without "$".
		if (shopItem.GetType() == typeof(FlowersShopItem))
		{
			SetShopItem((FlowersShopItem)shopItem);
			return;
		}

		this.shopItem = shopItem;

		amountText.text = shopItem.Description.ToUpper();
		iconRectTransform.gameObject.SetActive(false);

		amountButton.Amount = shopItem.Amount.ToString();
	}

	public void OnBuy()
	{
		// With no subscribers, a buy click does nothing.
		if (BuyEvent == null)
		{
			return;
		}

		BuyEvent(shopItem);
	}
}
