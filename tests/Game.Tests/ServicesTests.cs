/*
 * Checks the app's services after Boot.Scene starts scene 0. It covers the order of creation and
 * readiness in the start log, coins that survive a reboot, and the upgrade of a version 1.0
 * PlayerPrefs save. It also covers the distance record and achievement reporting through the
 * game-center service. Every service is reached through ServiceLocator.Get. Calling Boot.Scene
 * again with the folder the first call returned stands for a later run of the app.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Looked up on every access rather than cached, so after a reboot it reads whichever instance
	/// the locator holds at that moment.
	/// </summary>
	static InventoryService Inventory
	{
		get { return ServiceLocator.Get.GetService<InventoryService>(); }
	}

	[Fact]
	public void TheStartCreatesEveryServiceAndSetsUpSaveBeforeGameCenterBeforeAchievements()
	{
		string log = Boot.Log(() => Boot.Scene(0));
		foreach (string name in new[] { "SaveService", "IGameCenterPlayStoreService", "PugRunAchievementService", "InventoryService", "ItemDataService", "MusicService", "PugAdManager", "FlurryService", "IPurchaseService" })
			Assert.Contains("Service created: " + name, log);
		// IndexOf gives -1 for a missing line, so only save needs the >= 0 check; a missing later
		// line already breaks its ordering comparison.
		int save = log.IndexOf("Service ready: SaveServiceImpl");
		int gameCenter = log.IndexOf("Service ready: AndroidGameCenterPlayStoreService");
		int achievements = log.IndexOf("Service ready: PugRunAchievementService");
		// The purchase service, registered before both without a group, comes after them.
		int purchase = log.IndexOf("Service ready: BasePurchaseService");
		Assert.True(save >= 0 && save < gameCenter && gameCenter < achievements && gameCenter < purchase);
		Assert.NotNull(ServiceLocator.Get.GetService<AudioService>());
		Assert.NotNull(ServiceLocator.Get.GetService<BackButtonService>());
	}

	[Fact]
	public void CoinsSavedInOneRunAreThereInTheNextAndTheFileIsNotPlainJson()
	{
		string data = Boot.Scene(0);
		Inventory.AddCoins(1234);
		Inventory.SaveState();
		// A leading '{' byte would mean the save was written as plain JSON; the next check rules
		// out the coin count appearing as readable text.
		Assert.NotEqual((byte)'{', File.ReadAllBytes(Path.Combine(data, "PugRun.save"))[0]);
		Assert.DoesNotContain("1234", Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(data, "PugRun.save"))));
		Boot.Scene(0, data);
		Assert.Equal(1234, Inventory.coins);
	}

	[Fact]
	public void A10SaveIsUpgradedWithItsOffsetsRemovedTheOldPrefsDeletedAndAPayerGetsNoAds()
	{
		string data = Boot.Scene(0);
		PlayerPrefs.SetString("FormatVersion", "1.0");
		// Each value is the expected one combined with a per-key constant, e.g. 75320 + 500 for
		// coins; the asserts below expect the upgrade to recover 500 coins, Eraser level 2, Greta
		// owned and 4 Boost3.
		PlayerPrefs.SetInt("PugCoins", 75320 + 500);
		PlayerPrefs.SetInt("pugpowerup_Eraser", 142671 * 3 + 2);
		PlayerPrefs.SetInt("pugownedcostume_Greta", 324519 * 2 + 1);
		PlayerPrefs.SetInt("pugutilities_Boost3", 459256 * 2 + 4);
		PlayerPrefs.SetInt("playerHasPaidForSomething", 1);
		// Rebooting on the same folder makes the start read these prefs and upgrade them.
		Boot.Scene(0, data);
		PugAdManager ads = ServiceLocator.Get.GetService<PugAdManager>();
		// With five plays recorded, ShowAd_PlayButton is still expected to refuse, because the
		// imported paid flag marks the player as a payer.
		for (int play = 0; play < 5; play++)
			ads.RecordPlay();
		Assert.False(ads.ShowAd_PlayButton());
		Assert.Equal(4, Inventory.GetUtilityDataByType("Boost3").quantity);
		Assert.Equal(500, Inventory.coins);
		Assert.Equal(2, Inventory.GetPowerUpUpgradeLevel("Eraser"));
		Assert.True(Inventory.IsCostumeOwned("Greta"));
		Assert.False(Inventory.IsCostumeOwned("Ghost"));
		// -1 is the default passed in, so getting it back shows the old PugCoins key was deleted.
		Assert.Equal(-1, PlayerPrefs.GetInt("PugCoins", -1));
		Assert.True(File.Exists(Path.Combine(data, "PugRun.save")));
	}

	[Fact]
	public void ABetterRunDistanceBecomesTheRecordAndAWorseOneDoesNot()
	{
		Boot.Scene(0);
		RecordsService records = RecordsService.instance;
		// The first assignment sets 900 as the record; 1200 beats it, raising the record flag and
		// keeping 900 as the old distance.
		records.singleRunDistance = 900;
		records.singleRunDistance = 1200;
		Assert.True(records.lastSingleRunDistanceRecord);
		Assert.Equal(900, records.oldSingleRunDistance);
		// 1000 is under the 1200 record, so the flag clears and the record stays 1200.
		records.singleRunDistance = 1000;
		Assert.False(records.lastSingleRunDistanceRecord);
		Assert.Equal(1200, records.singleRunDistance);
	}

	[Fact]
	public void AppStartUpSignsInAndACounterThatReachesItsTierGoalReportsTheAchievement()
	{
		Boot.Scene(0);
		PugRunAchievementService achievements = ServiceLocator.Get.GetService<PugRunAchievementService>();
		RALRENOR.Framework.IGameCenterPlayStoreService gameCenter = ServiceLocator.Get.GetService<RALRENOR.Framework.IGameCenterPlayStoreService>();
		achievements.AppStartUp();
		Assert.True(gameCenter.IsAuthenticated);
		// Stops one hit short of the tier goal (a goal of 10 gives 9 hits), so progress stays
		// below 100 until the final hit.
		for (int i = 1; i < PugRunAchievementIDs.CAT_TOTAL.Goal; i++)
			achievements.PugHitCat();
		Assert.True(gameCenter.GetAchievementProgress(PugRunAchievementIDs.CAT_TOTAL.Id) < 100d);
		achievements.PugHitCat();
		Assert.Equal(100d, gameCenter.GetAchievementProgress(PugRunAchievementIDs.CAT_TOTAL.Id));
	}
}
