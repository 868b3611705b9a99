using System;

/// <summary>
/// A costume for the pug; Level 1 means owned, and an owned costume costs nothing to wear.
/// </summary>
[Serializable]
public class CostumeItem : InventoryItemBase
{
	public override int CoinCost
	{
		get { return Level >= 1 ? 0 : m_coinCost; }
	}

	public override StoreCategory Category()
	{
		return StoreCategory.Costume;
	}
}
