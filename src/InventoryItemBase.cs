using System;
using UnityEngine;

/// <summary>
/// An item of the catalogue as the shop shows it. The catalogue gives its data; Level (and, for
/// the kinds that have them, ownership and quantity) follow the player's inventory.
/// </summary>
[Serializable]
public abstract class InventoryItemBase
{
	public string id;
	/// <summary>
	/// Text ids of the name and description.
	/// </summary>
	public string Name;
	public string Description;
	public string StoreIconPath;
	/// <summary>
	/// The starting level in the catalogue; the player's level once the inventory has read it.
	/// </summary>
	public int Level;
	/// <summary>
	/// Zero for items without levels.
	/// </summary>
	public int MaxLevel;
	/// <summary>
	/// Multiplier of the 1.0 format's offsets for this item.
	/// </summary>
	public int EncyptionIndex;
	[SerializeField]
	protected int m_coinCost;
	[SerializeField]
	protected string m_upgradePopupText;

	[NonSerialized]
	public bool isNew;

	public virtual bool isRealMoney
	{
		get { return false; }
	}

	/// <summary>
	/// Coins needed to buy the item now; zero when there is nothing left to buy.
	/// </summary>
	public virtual int CoinCost
	{
		get { return m_coinCost; }
	}

	public abstract StoreCategory Category();

	public string GetUpgradePopupText()
	{
		return m_upgradePopupText;
	}

	public void SetNew(bool value)
	{
		isNew = value;
	}
}
