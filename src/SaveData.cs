/*
 * Serializable save-game state. SaveData groups the purchase flag with the tutorial, inventory,
 * record and achievement sections, and each section is created with defaults, so a new instance is
 * complete. InventorySaveData stores coins, the costume and accessory choices, and owned-item
 * lists. It keeps power-up levels and utility quantities as lists of id/number pairs, which
 * JsonUtility can serialize. Lookups walk these lists linearly, and a missing id counts as 0.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveData
{
	public bool noAdvertising;

	public TutorialSaveData tutorials = new TutorialSaveData();
	public InventorySaveData inventory = new InventorySaveData();
    public RecordsData records = new RecordsData();
	public AchievementData achievements = new AchievementData();
}

[Serializable]
public class RecordsData
{
	public float singleRunDistance;
	public float previousSingleRunDistance;
	public int singleRunCoins;
	public int previousSingleRunCoins;
}

[Serializable]
public class TutorialSaveData
{
	public bool tutorialCompleted;
	public bool magnetTutorialCompleted;
	public bool balloonTutorialCompleted;
}

[Serializable]
public class InventorySaveData
{
	public int coins;
	
	public string currentCostume = "Bogart";

	/// <summary>
	/// Each slot's default comes from AccessoryItem when the object is constructed.
	/// </summary>
	public string equippedHeadAccessory = AccessoryItem.GetDefault("Headwear");
	public string equippedEyeAccessory = AccessoryItem.GetDefault("Eyewear");
	public string equippedFeetAccessory = AccessoryItem.GetDefault("Footwear");


	public List<string> ownedAccessories = new List<string>();
	public List<string> ownedCostumes = new List<string>();

    public List<string> newItems = new List<string>();
	
	public List<InventoryLevelItem> powerUpLevels = new List<InventoryLevelItem>();
	public List<InventoryLevelItem> utilityQuantities = new List<InventoryLevelItem>();
	
	/// <summary>
	/// Updates the first entry whose id matches, or appends one if there is no match. Setting count
	/// past the end stops the loop, so any later duplicate is left unchanged. For example, setting
	/// "magnet" to 3 on an empty list adds ("magnet", 3), and a second call with 4 overwrites that
	/// entry.
	/// </summary>
	public void SetPowerUpLevel(string id, int level)
	{
		bool found = false;
		if(powerUpLevels.Count > 0)
		{
			for(int count = 0; count < powerUpLevels.Count; count++)
			{
				if(powerUpLevels[count].Id == id)
				{
					powerUpLevels[count].Level = level;
					found = true;
					count = powerUpLevels.Count + 1;
				}
			}
		}
		if(!found)
		{
			powerUpLevels.Add(new InventoryLevelItem(id, level));
		}
	}
	
	/// <summary>
	/// Returns the level of the first matching entry, or 0 when the list is empty or the id is
	/// absent.
	/// </summary>
	public int GetPowerUpLevel(string id)
	{
		int level = 0;
		if(powerUpLevels.Count > 0)
		{
			for(int count = 0; count < powerUpLevels.Count; count++)
			{
				if(powerUpLevels[count].Id == id)
				{
					level = powerUpLevels[count].Level;
					count = powerUpLevels.Count + 1;
				}
			}
		}
		return level;
	}
	
	/// <summary>
	/// Uses the same update-or-append scheme as SetPowerUpLevel; the level argument is stored as
	/// the quantity.
	/// </summary>
	public void SetUtilityQuantity(string id, int level)
	{
		bool found = false;
		if(utilityQuantities.Count > 0)
		{
			for(int count = 0; count < utilityQuantities.Count; count++)
			{
				if(utilityQuantities[count].Id == id)
				{
					utilityQuantities[count].Level = level;
					found = true;
					count = utilityQuantities.Count + 1;
				}
			}
		}
		if(!found)
		{
			utilityQuantities.Add(new InventoryLevelItem(id, level));
		}
	}
	
	/// <summary>
	/// Returns the first match's quantity, or 0 when the id has no entry.
	/// </summary>
	public int GetUtilityQuantity(string id)
	{
		int quantity = 0;
		if(utilityQuantities.Count > 0)
		{
			for(int count = 0; count < utilityQuantities.Count; count++)
			{
				if(utilityQuantities[count].Id == id)
				{
					quantity = utilityQuantities[count].Level;
					count = utilityQuantities.Count + 1;
				}
			}
		}
		return quantity;
	}
}

[Serializable]
public class InventoryLevelItem
{
	public string Id = string.Empty;
	public int Level;
	
	public InventoryLevelItem()
	{
	}
	
	public InventoryLevelItem(string id, int level)
	{
		Id = id;
		Level = level;
	}
}
