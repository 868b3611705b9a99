using System;

/// <summary>
/// A consumable, bought one at a time at a fixed price.
/// </summary>
[Serializable]
public class UtilityItem : InventoryItemBase
{
	[NonSerialized]
	public int quantity;

	public override StoreCategory Category()
	{
		return StoreCategory.Utilities;
	}
}
