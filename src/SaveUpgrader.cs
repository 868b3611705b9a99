/*
 * Converts progress stored in the older PlayerPrefsSecure keys into a SaveData for format 1.3.
 * GetUpgradedSaveData creates a fresh SaveData in the static tempConvertedData, and for version
 * 1.0 runs Upgrade10. Upgrade10's helpers each fill one section: inventory, paid flag, records and
 * achievement counters. Many stored ints carry an additive offset that is subtracted on read. Item
 * keys scale that offset by each item's EncyptionIndex and walk the item lists from
 * ItemDataService. The result is returned and the static field is reset.
 */
using UnityEngine;
using System;

public static class SaveUpgrader
{
	/// <summary>
	/// Each *_BUFFER pairs with the key above it: the stored int is read back minus the buffer, or
	/// for item keys minus the buffer times the item's EncyptionIndex.
	/// </summary>
	const string COINID = "PugCoins";
	const int COINID_BUFFER = 75320;
	
	const string POWERUPKEY = "pugpowerup_";
	const int POWERUPKEY_BUFFER = 142671;
	
	const string UTILITIES_KEY = "pugutilities_";
	const int UTILITIES_KEY_BUFFER = 459256;
	
	const string CURRENT_COSTUME_KEY = "pugcurrentcostume_key";
	
	const string OWNED_COSTUME_KEY = "pugownedcostume_";
	const int OWNED_COSTUME_KEY_BUFFER = 324519;
	
	const string CURRENT_ACCESSORY_KEY = "pugcurrentaccessorykekekekekekekeke";
	const string OWNED_ACCESSORY_KEY = "accYeah";
	
	const string paidKey = "playerHasPaidForSomething";
	
	const string SINGLERUNID = "singlerun";
	const string DISTANCEID = "distance_";
	const string COINSID = "coin_";
	const string OLDDISTANCESINGLERUNID = "olddistance_";
	const string OLDCOINSINGLERUNID = "oldcoins_";
	const string DISTANCESINGLERUNID = "distance_singlerun";
    const string COINSINGLERUNID = "coin_singlerun";
	
	const string OVERALL_TOTAL_DISTANCE = "PlayerPref_Overall_Total_Distance";
	const int OVERALL_TOTAL_DISTANCE_BUFFER = 81476;
	const string OVERALL_TOTAL_COINS = "PlayerPref_Overall_Total_Coins";
	const int OVERALL_TOTAL_COINS_BUFFER = 32589;
	const string OVERALL_TOTAL_PENCILS = "PlayerPref_Overall_Total_Pencils";
	const int OVERALL_TOTAL_PENCILS_BUFFER = 109753;
	const string OVERALL_PLAYS = "PlayerPref_Overall_Plays";
	const int OVERALL_PLAYS_BUFFER = 83062;
	const string OVERALL_JUMPS = "PlayerPref_Overall_Jumps";
	const int OVERALL_JUMPS_BUFFER = 87126;
	const string OVERALL_SLIDES = "PlayerPref_Overall_Slides";
	const int OVERALL_SLIDES_BUFFER = 24579;
	const string OVERALL_COMBODIVES = "PlayerPref_Overall_ComboDives";
	const int OVERALL_COMBODIVES_BUFFER = 54791;
	const string OVERALL_CRATEBREAK = "PlayerPref_Overall_CrateBreak";
	const int OVERALL_CRATEBREAK_BUFFER = 33792;
	const string OVERALL_BOOSTDISTANCE = "PlayerPref_Overall_BoostDistance";
	const int OVERALL_BOOSTDISTANCE_BUFFER = 27586;
	const string OVERALL_BUSHSHAKE = "PlayerPref_Overall_BushShake";
	const int OVERALL_BUSHSHAKE_BUFFER = 67390;
	const string OVERALL_TIRERIDE = "PlayerPref_Overall_TireRide";
	const int OVERALL_TIRERIDE_BUFFER = 467859;
	const string OVERALL_BENCHKNOCK = "PlayerPref_Overall_BenchKnock";
	const int OVERALL_BENCHKNOCK_BUFFER = 573957;
	const string OVERALL_BOYS = "PlayerPref_overall_Boys";
	const int OVERALL_BOYS_BUFFER = 32593;
	const string OVERALL_CATS = "PlayerPref_overall_Cats";
	const int OVERALL_CATS_BUFFER = 21340;

    const string _v1_0 = "1.0";
    const string _v1_3 = "1.3";
    const string _vMetro1_0 = "1.0metro";

    /// <summary>
    /// Holds the SaveData being built during one GetUpgradedSaveData call; the helpers write into
    /// it, and it is set back to null before returning, so they work only while a conversion is
    /// running.
    /// </summary>
    private static SaveData tempConvertedData { get; set; }

    public static bool canUpgrade
    {
        get { return false; }
    }

    public static SaveData GetUpgradedSaveData(string fromVersion, string toVersion)
    {
        // A different target only logs a warning; the conversion below still builds the 1.3
        // layout.
        if(toVersion != _v1_3)
        {
            Debug.LogWarning("{" + Time.realtimeSinceStartup + "} SaveUpgrader only supports upgrading to 1.3");
        }
        tempConvertedData = new SaveData();

        // Only "1.0" is converted; any other version, including 1.0metro, logs a warning and
        // returns the fresh SaveData with its defaults.
        switch(fromVersion)
        {
            case _v1_0:   
                Upgrade10();
                Debug.Log("{" + Time.realtimeSinceStartup + "} Converting save format from 1.0 to 1.3.");              
                break;
            default: 
                Debug.LogWarning("{" + Time.realtimeSinceStartup + "} SaveUpgrader does not recognize old save data version " + fromVersion);
                
                break;
        }
        SaveData converted = tempConvertedData;
        tempConvertedData = null;
        return converted;
    }

    /// <summary>
    /// Fills every section of tempConvertedData; each helper reads its own keys, so the order of
    /// the calls does not change the result.
    /// </summary>
    static void Upgrade10()
    {
        PlayerPrefsSecure.CheckVersion();

        UpgradeInventoryData();
        UpgradeHasUsedRealMoney();
        UpgradePlayerRecords();
        UpgradeAchievementData();
    }

    static void UpgradeAchievementData()
    {
        // Counters were stored offset by their buffer and default to that buffer, so a missing key
        // yields 0; a stored 81976 gives a total distance of 81976 − 81476 = 500.
        tempConvertedData.achievements.totalDistance            =   PlayerPrefsSecure.GetInt(OVERALL_TOTAL_DISTANCE, OVERALL_TOTAL_DISTANCE_BUFFER)                - OVERALL_TOTAL_DISTANCE_BUFFER;
        tempConvertedData.achievements.totalCoins               =   PlayerPrefsSecure.GetInt(OVERALL_TOTAL_COINS, OVERALL_TOTAL_COINS_BUFFER)                      - OVERALL_TOTAL_COINS_BUFFER;
        tempConvertedData.achievements.totalPencils             =   PlayerPrefsSecure.GetInt(OVERALL_TOTAL_PENCILS, OVERALL_TOTAL_PENCILS_BUFFER)                  - OVERALL_TOTAL_PENCILS_BUFFER;
        tempConvertedData.achievements.totalPlays               =   PlayerPrefsSecure.GetInt(OVERALL_PLAYS, OVERALL_PLAYS_BUFFER)                                  - OVERALL_PLAYS_BUFFER;
        tempConvertedData.achievements.totalJumps               =   PlayerPrefsSecure.GetInt(OVERALL_JUMPS, OVERALL_JUMPS_BUFFER)                                  - OVERALL_JUMPS_BUFFER;
        tempConvertedData.achievements.totalSlides              =   PlayerPrefsSecure.GetInt(OVERALL_SLIDES, OVERALL_SLIDES_BUFFER)                                - OVERALL_SLIDES_BUFFER;
        tempConvertedData.achievements.totalComboDives          =   PlayerPrefsSecure.GetInt(OVERALL_COMBODIVES, OVERALL_COMBODIVES_BUFFER)                        - OVERALL_COMBODIVES_BUFFER;
        tempConvertedData.achievements.totalCratesBroken        =   PlayerPrefsSecure.GetInt(OVERALL_CRATEBREAK, OVERALL_CRATEBREAK_BUFFER)                        - OVERALL_CRATEBREAK_BUFFER;
        tempConvertedData.achievements.totalBoostDistance       =   PlayerPrefsSecure.GetInt(OVERALL_BOOSTDISTANCE, OVERALL_BOOSTDISTANCE_BUFFER)                  - OVERALL_BOOSTDISTANCE_BUFFER;
        tempConvertedData.achievements.totalBushesShakenOff     =   PlayerPrefsSecure.GetInt(OVERALL_BUSHSHAKE, OVERALL_BUSHSHAKE_BUFFER)                          - OVERALL_BUSHSHAKE_BUFFER;
        tempConvertedData.achievements.totalTiresRidden         =   PlayerPrefsSecure.GetInt(OVERALL_TIRERIDE, OVERALL_TIRERIDE_BUFFER)                            - OVERALL_TIRERIDE_BUFFER;
        tempConvertedData.achievements.totalBenchesRanInto      =   PlayerPrefsSecure.GetInt(OVERALL_BENCHKNOCK, OVERALL_BENCHKNOCK_BUFFER)                        - OVERALL_BENCHKNOCK_BUFFER;
        tempConvertedData.achievements.totalBoyPowerupsUsed     =   PlayerPrefsSecure.GetInt(OVERALL_BOYS, OVERALL_BOYS_BUFFER)                                    - OVERALL_BOYS_BUFFER;
        tempConvertedData.achievements.totalCatsFought          =   PlayerPrefsSecure.GetInt(OVERALL_CATS, OVERALL_CATS_BUFFER)                                    - OVERALL_CATS_BUFFER;
    }

    static void UpgradePlayerRecords()
    {
        // Records carry no offset, and a missing key gives 0. Previous-run keys join a prefix with
        // SINGLERUNID, for example olddistance_ plus singlerun.
        tempConvertedData.records.singleRunDistance             =   PlayerPrefsSecure.GetFloat(DISTANCESINGLERUNID, 0);
        tempConvertedData.records.singleRunCoins                =   PlayerPrefsSecure.GetInt(COINSINGLERUNID, 0);
        tempConvertedData.records.previousSingleRunDistance     =   PlayerPrefsSecure.GetFloat(OLDDISTANCESINGLERUNID + SINGLERUNID, 0);
        tempConvertedData.records.previousSingleRunCoins        =   PlayerPrefsSecure.GetInt(OLDCOINSINGLERUNID + SINGLERUNID, 0);
    }

    static void UpgradeHasUsedRealMoney()
    {
        // Only a stored 1 sets noAdvertising; 0, a missing key or any other value leaves it false.
        tempConvertedData.noAdvertising = (PlayerPrefsSecure.GetInt(paidKey, 0)) == 1;
    }

    static void UpgradeInventoryData()
    {
        // A missing key returns the buffer itself, giving 0 coins; a stored 75420 gives 100.
        tempConvertedData.inventory.coins               =   PlayerPrefsSecure.GetInt(COINID, COINID_BUFFER)                     - COINID_BUFFER;

        //  powerups
        ItemDataService itemData = ServiceLocator.Get.GetService<ItemDataService>();
        // The offset scales with each power-up's EncyptionIndex, and a missing key yields
        // pui.Level. With index 2 the offset is 285342, so a stored 285345 gives level 3.
        foreach(PowerUpItem pui in itemData.powerUpList)
        {
            int level = PlayerPrefsSecure.GetInt(POWERUPKEY + pui.id, pui.Level + POWERUPKEY_BUFFER * pui.EncyptionIndex)    - POWERUPKEY_BUFFER * pui.EncyptionIndex;
            tempConvertedData.inventory.SetPowerUpLevel(pui.id, level);
        }

        //  utilities
        foreach(UtilityItem ui in itemData.utilitiesList)
        {
            // Uses the same scaled offset, but the default has no base value, so a missing utility
            // reads as quantity 0.
            int quantity = PlayerPrefsSecure.GetInt(UTILITIES_KEY + ui.id, UTILITIES_KEY_BUFFER * ui.EncyptionIndex)      - UTILITIES_KEY_BUFFER * ui.EncyptionIndex;
            tempConvertedData.inventory.SetUtilityQuantity(ui.id, quantity);
        }

        //  costumes
        tempConvertedData.inventory.currentCostume = PlayerPrefsSecure.GetString(CURRENT_COSTUME_KEY, "Bogart");

        foreach(CostumeItem ci in itemData.costumeList)
        {
            // A missing key yields ci.Level, so a costume whose Level is 1 or more counts as owned
            // without a stored value; the Contains check keeps ownedCostumes free of repeats.
            int owned = PlayerPrefsSecure.GetInt(OWNED_COSTUME_KEY + ci.id, ci.Level + OWNED_COSTUME_KEY_BUFFER * ci.EncyptionIndex)       - OWNED_COSTUME_KEY_BUFFER * ci.EncyptionIndex;
                
            if(owned >= 1 && !tempConvertedData.inventory.ownedCostumes.Contains(ci.id))
            {
                tempConvertedData.inventory.ownedCostumes.Add(ci.id);
            }

            //  greta costumes come with the bow headwear
            if(ci.id.ToLower().Contains("greta"))
            {
                // This runs for every costume whose id contains greta in any letter case, owned or
                // not. It writes into the old store before the accessory loop below reads
                // ownership keys built as OWNED_ACCESSORY_KEY plus id. An accessory with id
                // Headwear_bow therefore comes out owned.
                PlayerPrefsSecure.SetInt("accYeahHeadwear_bow", 1);
            }
        }

        //  accessories
        tempConvertedData.inventory.equippedHeadAccessory =   PlayerPrefsSecure.GetString(CURRENT_ACCESSORY_KEY + "Headwear", AccessoryItem.GetDefault("Headwear"));
        // Each slot's key is CURRENT_ACCESSORY_KEY plus the slot name, and it falls back to the
        // same AccessoryItem default that InventorySaveData uses.
        tempConvertedData.inventory.equippedEyeAccessory =    PlayerPrefsSecure.GetString(CURRENT_ACCESSORY_KEY + "Eyewear", AccessoryItem.GetDefault("Eyewear"));
        tempConvertedData.inventory.equippedFeetAccessory =   PlayerPrefsSecure.GetString(CURRENT_ACCESSORY_KEY + "Footwear", AccessoryItem.GetDefault("Footwear"));

        foreach(AccessoryItem ai in itemData.accessoryList)
        {
            // Accessory ownership values carry no offset: any stored value of 1 or more marks the
            // accessory owned, and a missing key reads 0.
            int owned = PlayerPrefsSecure.GetInt(OWNED_ACCESSORY_KEY + ai.id, 0);
            
            if(owned >= 1 && !tempConvertedData.inventory.ownedAccessories.Contains(ai.id))
            {
                tempConvertedData.inventory.ownedAccessories.Add(ai.id);
            }
        }
    }
}
