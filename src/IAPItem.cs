using System;

/// <summary>
/// A pack of coins bought with real money through the purchase service.
/// </summary>
[Serializable]
public class IAPItem : InventoryItemBase
{
	/// <summary>
	/// The product id in the store.
	/// </summary>
	public string m_amazonAppStoreSKU;
	/// <summary>
	/// Shown while the store has no price for the product.
	/// </summary>
	public string m_defaultPrice;
	public bool m_inStore;
	public int m_coinsAdded;

	public override bool isRealMoney
	{
		get { return true; }
	}

	public override StoreCategory Category()
	{
		return StoreCategory.IAP_Coins;
	}
}
