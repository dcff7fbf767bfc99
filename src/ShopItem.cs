/*
 * Holds the data shared by purchasable items: an amount, a description, an availability flag, and
 * a ShopInfo with per-store product identifiers and a consumable flag. Subclasses set these
 * through the protected constructor, and only Available has a public setter.
 */
using UnityEngine;

public abstract class ShopItem {

	[System.Serializable]
	public class ShopInfo {

		[SerializeField]
		private string id;
		[SerializeField]
		private string googlePlayId;
		[SerializeField]
		private string appStoreId;
		[SerializeField]
		private bool consumable;

		public string Id {
			get { return id; }
		}

		public string GooglePlayId {
			get { return googlePlayId; }
		}

		public string AppStoreId {
			get { return appStoreId; }
		}

		public bool Consumable {
			get { return consumable; }
		}
	}

	protected float amount;
	protected string description;
	/// <summary>
	/// Starts true, so every new item is available until it is set otherwise.
	/// </summary>
	protected bool available = true;
	private readonly ShopInfo shopInfo;
	protected ShopItem(float amount, string description, ShopInfo shopInfo) {
		this.amount = amount;
		this.description = description;
		this.shopInfo = shopInfo;
	}

	public float Amount {
	    get { return amount; }
	}

	public string Description {
	    get { return description; }
	}

	public bool Available {
	    get { return available; }
		set { available = value; }
	}

	public ShopInfo Info {
		get { return shopInfo; }
	}
}
