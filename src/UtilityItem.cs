using System;
using UnityEngine;

/// <summary>
/// A consumable at a fixed price: one of its kind, or a pack of several (e.g. "Revive3" holds three
/// of "Revive"). quantity is how many of its kind the player holds.
/// </summary>
[Serializable]
public class UtilityItem : InventoryItemBase
{
	[NonSerialized]
	public int quantity;
	[SerializeField]
	string m_utilityType;
	[SerializeField]
	int m_amount = 1;

	public string utilityType
	{
		get { return string.IsNullOrEmpty(m_utilityType) ? id : m_utilityType; }
	}

	public int amount
	{
		get { return m_amount; }
	}

	public override StoreCategory Category()
	{
		return StoreCategory.Utilities;
	}
}
