using System;

/// <summary>
/// An accessory worn on one slot ("Headwear", "Eyewear" or "Footwear"); its id is
/// "&lt;Slot&gt;_&lt;name&gt;", and Level above 0 means owned.
/// </summary>
[Serializable]
public class AccessoryItem : InventoryItemBase
{
	public override int CoinCost
	{
		get { return Level > 0 ? 0 : m_coinCost; }
	}

	public override StoreCategory Category()
	{
		return StoreCategory.Accessories;
	}

	public static string GetSlot(string id)
	{
		return id.Substring(0, id.IndexOf('_'));
	}

	/// <summary>
	/// The accessory a slot shows when nothing else is worn there.
	/// </summary>
	public static string GetDefault(string slot)
	{
		return slot + "_default";
	}
}
