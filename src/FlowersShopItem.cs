/*
 * Shop item that also carries a flower count, fixed at construction and exposed read-only.
 */
using UnityEngine;

public class FlowersShopItem : ShopItem {
	
	private readonly int numFlowers;

	public FlowersShopItem(float amount, int numFlowers, string description, ShopInfo info) : base(amount, description, info) {
		this.numFlowers = numFlowers;
	}

	public int NumFlowers {
	    get { return numFlowers; }
	}
}
