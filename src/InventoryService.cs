using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's inventory: coins, costumes, accessories, power-up levels and utilities, kept in
/// the save data and shown on the catalogue's items. SaveState writes it to disk.
/// </summary>
public class InventoryService : AutoInitService
{
	SaveService m_save;
	ItemDataService m_items;

	InventorySaveData data
	{
		get { return m_save.data.inventory; }
	}

	public void InitService(ServiceLocator locator)
	{
		m_save = locator.GetService<SaveService>();
		m_items = locator.GetService<ItemDataService>();
		foreach (PowerUpItem item in PowerUpList)
		{
			if (!data.powerUpLevels.Any(p => p.Id == item.id))
			{
				data.SetPowerUpLevel(item.id, item.Level);
			}
			item.Level = data.GetPowerUpLevel(item.id);
		}
		// A save upgraded from 1.0 holds a pack's count under the pack's id: it joins its kind's.
		foreach (UtilityItem item in UtilitiesList.Where(item => item.id != item.utilityType && data.GetUtilityQuantity(item.id) != 0))
		{
			data.SetUtilityQuantity(item.utilityType, data.GetUtilityQuantity(item.utilityType) + data.GetUtilityQuantity(item.id));
			data.SetUtilityQuantity(item.id, 0);
		}
		foreach (UtilityItem item in UtilitiesList)
		{
			item.quantity = data.GetUtilityQuantity(item.utilityType);
		}
		foreach (CostumeItem item in CostumeList)
		{
			if (item.Level >= 1 || item.id == data.currentCostume)
			{
				SetCostumeOwned(item.id);
			}
			item.Level = IsCostumeOwned(item.id) ? 1 : 0;
		}
		foreach (AccessoryItem item in AccessoryList)
		{
			if (item.Level >= 1 || item.id == AccessoryItem.GetDefault(AccessoryItem.GetSlot(item.id)))
			{
				SetAccessoryOwned(item.id);
			}
			item.Level = IsAccessoryOwned(item.id) ? 1 : 0;
		}
		foreach (InventoryItemBase item in AllItems())
		{
			item.isNew = data.newItems.Contains(item.id);
		}
	}

	public PowerUpItem[] PowerUpList { get { return m_items.powerUpList; } }
	public UtilityItem[] UtilitiesList { get { return m_items.utilitiesList; } }
	public CostumeItem[] CostumeList { get { return m_items.costumeList; } }
	public AccessoryItem[] AccessoryList { get { return m_items.accessoryList; } }
	public IAPItem[] IAPList { get { return m_items.iapList; } }

	IEnumerable<InventoryItemBase> AllItems()
	{
		return PowerUpList.Cast<InventoryItemBase>().Concat(UtilitiesList).Concat(CostumeList).Concat(AccessoryList).Concat(IAPList);
	}

	/// <summary>
	/// Writes the inventory, with which items are still new, to the save file.
	/// </summary>
	public void SaveState()
	{
		data.newItems = AllItems().Where(item => item.isNew).Select(item => item.id).ToList();
		m_save.Save();
	}

	public int GetNewItemCount()
	{
		return AllItems().Count(item => item.isNew);
	}

	public int GetNewItemCount(StoreCategory category)
	{
		return AllItems().Count(item => item.isNew && item.Category() == category);
	}

	public int coins
	{
		get { return data.coins; }
	}

	public void AddCoins(int amount)
	{
		data.coins += amount;
	}

	public void RemoveCoins(int amount)
	{
		data.coins -= amount;
	}

	public string GetCurrentCostume()
	{
		return data.currentCostume;
	}

	public void SetCurrentCostume(string id)
	{
		data.currentCostume = id;
	}

	public bool IsCostumeOwned(string id)
	{
		return data.ownedCostumes.Contains(id);
	}

	public void SetCostumeOwned(string id)
	{
		if (!data.ownedCostumes.Contains(id))
		{
			data.ownedCostumes.Add(id);
		}
		CostumeList.First(item => item.id == id).Level = 1;
	}

	public string GetCurrentAccessory(string slot)
	{
		switch (slot)
		{
			case "Headwear": return data.equippedHeadAccessory;
			case "Eyewear": return data.equippedEyeAccessory;
			case "Footwear": return data.equippedFeetAccessory;
		}
		return null;
	}

	/// <summary>
	/// Wears the accessory on the slot its id names.
	/// </summary>
	public void SetCurrentAccessory(string id)
	{
		switch (AccessoryItem.GetSlot(id))
		{
			case "Headwear": data.equippedHeadAccessory = id; break;
			case "Eyewear": data.equippedEyeAccessory = id; break;
			case "Footwear": data.equippedFeetAccessory = id; break;
		}
	}

	public bool IsAccessoryEquipped(string id)
	{
		return GetCurrentAccessory(AccessoryItem.GetSlot(id)) == id;
	}

	public bool IsAccessoryOwned(string id)
	{
		return data.ownedAccessories.Contains(id);
	}

	public void SetAccessoryOwned(string id)
	{
		if (!data.ownedAccessories.Contains(id))
		{
			data.ownedAccessories.Add(id);
		}
		AccessoryList.First(item => item.id == id).Level = 1;
	}

	public int GetPowerUpUpgradeLevel(string id)
	{
		return data.GetPowerUpLevel(id);
	}

	public void SetPowerUpUpgradeLevel(string id, int level)
	{
		data.SetPowerUpLevel(id, level);
		GetPowerUpDataByType(id).Level = level;
	}

	/// <summary>
	/// A power-up goes with the player on a run once it is bought.
	/// </summary>
	public bool IsPowerUpEquiped(string type)
	{
		return GetPowerUpUpgradeLevel(type) > 0;
	}

	public string[] EquippedPowerUps
	{
		get { return PowerUpList.Where(item => IsPowerUpEquiped(item.id)).Select(item => item.id).ToArray(); }
	}

	/// <summary>
	/// Adds what the utility item holds: one, or a pack's worth, such as three revives for
	/// "Revive3".
	/// </summary>
	public void AddUtility(string id)
	{
		UtilityItem item = GetUtilityDataByType(id);
		ChangeUtilityQuantity(item.utilityType, item.amount);
	}

	/// <summary>
	/// Takes one of the utility away.
	/// </summary>
	public void UseUtility(string id)
	{
		ChangeUtilityQuantity(GetUtilityDataByType(id).utilityType, -1);
	}

	void ChangeUtilityQuantity(string utilityType, int change)
	{
		data.SetUtilityQuantity(utilityType, data.GetUtilityQuantity(utilityType) + change);
		foreach (UtilityItem item in UtilitiesList.Where(item => item.utilityType == utilityType))
		{
			item.quantity = data.GetUtilityQuantity(utilityType);
		}
	}

	public PowerUpItem GetPowerUpDataByType(string type)
	{
		return PowerUpList.First(item => item.id == type);
	}

	public UtilityItem GetUtilityDataByType(string type)
	{
		return UtilitiesList.First(item => item.id == type);
	}

	public IAPItem GetIAPDataByType(string type)
	{
		return IAPList.First(item => item.id == type);
	}
}
