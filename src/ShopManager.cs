/*
 * Holds the shop items: Awake turns each configured flowers pack, in list order, into a
 * FlowersShopItem and adds a single RemoveAdsShopItem last. Buy starts a purchase through
 * BillingService and grants the item through Give only when the result says paid, then consumes
 * the item if it is consumable. RestorePurchases grants again each non-consumable item whose
 * product id the billing service lists.
 */
using System;
using System.Collections.Generic;
using Billing;
using UnityEngine;

/// <summary>
/// The shop: flower packs and remove ads, bought through the store's billing
/// </summary>
public class ShopManager : MonoBehaviour
{
	[Serializable]
	public class FlowersPack
	{
		public float price;
		public int numFlowers;
		public string description;
		public ShopItem.ShopInfo info;
	}

	[SerializeField]
	private List<FlowersPack> flowersPacks;

	[SerializeField]
	private int defaultFlowersPack;

	[SerializeField]
	private float removeAdsPrice;

	[SerializeField]
	private string removeAdsDescription;

	[SerializeField]
	private ShopItem.ShopInfo removeAdsInfo;

	private List<ShopItem> items;

	private void Awake()
	{
		items = new List<ShopItem>();

		foreach (FlowersPack pack in flowersPacks)
		{
			items.Add(new FlowersShopItem(pack.price, pack.numFlowers, pack.description, pack.info));
		}

		items.Add(new RemoveAdsShopItem(removeAdsPrice, removeAdsDescription, removeAdsInfo));
	}

	public List<ShopItem> Items
	{
		get { return items; }
	}

	public FlowersShopItem DefaultFlowersShopItem
	{
		// The index points into items, so it must be below the pack count; an index that lands on
		// the remove-ads item makes the cast throw.
		get { return (FlowersShopItem)items[defaultFlowersPack]; }
	}

	public void Buy(ShopItem item)
	{
		BillingService.Purchase(item.Info.GooglePlayId, paid => {
			if (!paid)
			{
				Debug.Log("Purchase of " + item.Info.Id + " not paid");
				return;
			}

			Give(item);

			if (item.Info.Consumable)
			{
				BillingService.Consume(item.Info.GooglePlayId);
			}
		});
	}

	public void RestorePurchases()
	{
		foreach (string productId in BillingService.Purchases())
		{
			ShopItem item = items.Find(i => i.Info.GooglePlayId == productId && !i.Info.Consumable);

			if (item != null)
			{
				Give(item);
			}
		}
	}

	private void Give(ShopItem item)
	{
		if (item is FlowersShopItem flowers)
		{
			Game.Profile.AddFlowers(flowers.NumFlowers);
		}
		else if (item is RemoveAdsShopItem)
		{
			Game.Profile.RemoveAds();
		}
	}
}
