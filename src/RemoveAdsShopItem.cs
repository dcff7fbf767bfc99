/// <summary>
/// Adds nothing to ShopItem; the constructor only forwards its arguments.
/// </summary>
public class RemoveAdsShopItem : ShopItem {
	
	public RemoveAdsShopItem(float amount, string description, ShopInfo info) : base(amount, description, info) {
	}
}
