/*
 * Covers a run's pause and its end: the pause menu and its confirm popups, the revive or market
 * offered when the run is lost, the results screen and its rank line, and the buttons that leave
 * it. Input is passed per frame through InputState, and scene objects are read with a fresh Find
 * each time. Tests that go to the title first set dailyGiveAvailable to false, so the title loads
 * as level 1 rather than the giveaway.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PauseTallyTests
{
	static InventoryService Inventory
	{
		get { return ServiceLocator.Get.GetService<InventoryService>(); }
	}

	static PugRunAchievementService Achievements
	{
		get { return ServiceLocator.Get.GetService<PugRunAchievementService>(); }
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>The results screen once its intro and its pictures are done.</summary>
	static void WaitForTheResults()
	{
		// Find is called on every check, so after the shop or a reload the condition reads the new
		// TallyManager, not an old one.
		Boot.RunUntil(() => Find<TallyManager>() != null && !Find<TallyManager>().m_whitePlane.activeSelf);
	}

	[Fact]
	public void BackPausesTheRunTheTogglesSwitchMusicAndSoundResumeGoesOnAndRestartAsksFirst()
	{
		GameplayManager run = Boot.Run();
		MusicService music = ServiceLocator.Get.GetService<MusicService>();

		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		// The distance is taken right after the back press and must not change over 30 paused
		// frames.
		int distance = run.distanceThisRun;
		Engine.Run(30);
		Assert.True(run.isPaused);
		Assert.Equal(distance, run.distanceThisRun);
		Assert.NotNull(Find<PauseManager>());

		// Each click flips its setting. One round turns music and sound off, and a second round
		// turns them back on.
		Boot.Click("PauseMusic");
		Boot.Click("PauseSound");
		Assert.False(music.Enabled);
		Assert.True(QuameVio.Audio.AudioManager.audioDisabled);
		Boot.Click("PauseMusic");
		Boot.Click("PauseSound");
		Assert.True(music.Enabled);
		Assert.False(QuameVio.Audio.AudioManager.audioDisabled);

		Boot.Click("PauseResume");
		Engine.Run(30);
		Assert.False(run.isPaused);
		Assert.Null(Find<PauseManager>());
		Assert.True(run.distanceThisRun > distance);

		// Restart asks first: no keeps the menu, yes starts a new run.
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Boot.Click("PauseRestart");
		Engine.Run(6);
		Assert.Equal("Start this run over?", Find<PopUpPanelInGameYesNoManager>().m_descriptionText.Text);
		// A finger held on over yes is no tap.
		Vector3 yes = GuiAnchors.instance.GetComponent<Camera>().WorldToScreenPoint(Find<PopUpPanelInGameYesNoManager>().yesButton.transform.position);
		Engine.Run(2, new InputState { touches = new[] { new Touch { position = yes, phase = TouchPhase.Stationary } } });
		Assert.NotNull(Find<PopUpPanelInGameYesNoManager>());
		// Back on the popup closes it and leaves the pause menu up.
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Engine.Run(1);
		Assert.Null(Find<PopUpPanelInGameYesNoManager>());
		Assert.True(run.isPaused);
		Boot.Click("PauseRestart");
		Engine.Run(6);
		// Return answers yes. Level 2 loads with a new, unpaused GameplayManager, and the time
		// scale is back at 1.
		Engine.Run(1, new InputState { keys = { KeyCode.Return } });
		Engine.Run(1);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotSame(run, GameplayManager.instance);
		Assert.False(GameplayManager.instance.isPaused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MainMenuFromThePauseAsksFirstThenReportsTheQuitAndLoadsTheTitle()
	{
		Boot.Run();
		DailyGiveService.dailyGiveAvailable = false;
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Boot.Click("PauseMainMenu");
		Engine.Run(6);
		Assert.Equal("Leave this run and go to the main menu?", Find<PopUpPanelInGameYesNoManager>().m_descriptionText.Text);

		// Return answers yes, and the quit is logged as a GameQuit event before the title loads.
		string log = Boot.Log(() => Engine.Run(1, new InputState { keys = { KeyCode.Return } }));
		Engine.Run(1);

		Assert.Contains("Flurry: event GameQuit", log);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void BackOnThePauseMenuLeavesTheRunForTheTitle()
	{
		// Started from the boot scene, the back key is read before the run steps.
		Boot.Scene(0);
		SceneManager.LoadScene(3);
		Engine.Run(300);
		DailyGiveService.dailyGiveAvailable = false;
		// The first back press opens the pause menu. The second, given on that menu, leaves for
		// the title and must log no exception.
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Engine.Run(1);

		string log = Boot.Log(() => Engine.Run(1, new InputState { keys = { KeyCode.Escape } }));

		Assert.DoesNotContain("Exception", log);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AHeldReviveGetsThePugUpSendsTheVoidBackAndTheRunGoesOn()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		// The held revive is spent when the void catches the pug. The quantity goes to 0, game
		// over is canceled, the void moves back from where it caught the pug, and the pug runs on
		// in level 3.
		Inventory.AddUtility("Revive");
		bool canceled = false;
		run.CancelGameOverEvent += () => canceled = true;

		// The void catches up with the pug.
		run.theVoid.transform.position = GuiWorldConversions.WorldToGui(pug.transform.position + new Vector3(500f, 0f, 0f));
		string log = Boot.Log(() => Engine.Run(1));
		float caught = run.theVoid.worldPosition.x;
		Engine.Run(30);

		Assert.Contains("Flurry: event Lost By Void", log);
		Assert.True(canceled);
		Assert.False(run.IsGameOver());
		Assert.Equal(0, Inventory.GetUtilityDataByType("Revive").quantity);
		Assert.True(run.theVoid.worldPosition.x < caught);
		Assert.Equal("run", pug.movementController.currentMovementState.id);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void WithNoReviveTheMarketShowsCoinsAndCostAPackFailsUnpaidAndCloseShowsTheResults()
	{
		GameplayManager run = Boot.Run();
		Engine.Run(60);
		run.CoinCollected();
		run.CoinCollected();
		// Coins are read after the two pickups, yet the tally's total shows coins + 2. The run's
		// coins reach the inventory only when the run ends.
		int coins = Inventory.coins;

		run.EndGame();
		PopUpMarketManager market = Find<PopUpMarketManager>();
		Assert.Equal(coins.ToString("N0"), market.m_myCoins.Text);
		// The revive costs 1,000. With no purchase set to succeed, tapping the only pack logs a
		// failure and leaves the coins and the game over unchanged.
		Assert.Equal(1000.ToString("N0"), market.m_reviveCost.Text);
		Assert.Equal(1, market.m_scrollList.Count);

		string log = Boot.Log(() => Boot.Tap(market.m_scrollList.GetItem(0)));
		Assert.Contains("PurchaseProduct(coins_2) - failed", log);
		Assert.Equal(coins, Inventory.coins);
		Assert.True(run.IsGameOver());

		// Closing the market ends the run on the results scene (level 5), showing the run's
		// distance, its 2 coins and a new high score.
		Boot.Tap(market.m_closeButton);
		Engine.Run(1);
		Assert.Equal(5, Application.loadedLevel);
		TallyManager tally = Find<TallyManager>();
		Assert.Equal(Achievements.LevelDistance.ToString(), tally.distanceValueText.Text);
		Assert.Equal("2", tally.coinValueText.Text);
		Assert.Equal((coins + 2).ToString(), tally.totalCoinsValueText.Text);
		Assert.Equal("New high score!", tally.m_rankText.Text);

		// Sleeping gives way to awake, then to the rank's picture.
		Assert.Equal("BoySleeping", tally.m_boyImage1.sprite.name);
		// After 300 frames the rank's picture is fully opaque and the second image is off.
		Engine.Run(300);
		Assert.Equal("BoyRainCloud", tally.m_boyImage1.sprite.name);
		Assert.Equal(1f, tally.m_boyImage1.color.a);
		Assert.False(tally.m_boyImage2.enabled);
	}

	[Fact]
	public void AMarketRowBuysItsOwnPackWhenAnEarlierOneIsOutOfTheStoreAndCoinsForAReviveBuyIt()
	{
		GameplayManager run = Boot.Run();
		ItemDataService items = ServiceLocator.Get.GetService<ItemDataService>();
		// An out-of-store pack is put first in the list. The market still shows one row, and that
		// row buys coins_2 from the in-store entry, not the first list entry.
		IAPItem outOfStore = new IAPItem { id = "IAP_Coins_1", m_amazonAppStoreSKU = "coins_1", m_inStore = false, m_coinsAdded = 500 };
		items.iapList = new[] { outOfStore, items.iapList[0] };
		int coins = Inventory.coins;

		run.EndGame();
		PopUpMarketManager market = Find<PopUpMarketManager>();
		Assert.Equal(1, market.m_scrollList.Count);
		((RALRENOR.Framework.BasePurchaseService)ServiceLocator.Get.GetService<RALRENOR.Framework.IPurchaseService>()).SucceedNextPurchase();
		string log = Boot.Log(() => Boot.Tap(market.m_scrollList.GetItem(0)));

		Assert.Contains("PurchaseProduct(coins_2) - purchased", log);
		// The purchase adds 25,000 and the revive's 1,000 is then taken. The run goes on and the
		// market closes.
		Assert.Equal(coins + 25000 - 1000, Inventory.coins);
		Assert.False(run.IsGameOver());
		Assert.Null(Find<PopUpMarketManager>());
	}

	[Fact]
	public void TheRankLineFollowsTheDistanceThresholds()
	{
		Boot.Scene(5);
		RecordsService.instance.singleRunDistance = 100000;
		// Each distance is also set as the record. Thresholds: below 500 gives "Try again", 500 to
		// 1499 "Good", 1500 to 2999 "Great", and 3000 or more "Pugtastic!".
		foreach (var rank in new[] { Tuple.Create(499, "Try again"), Tuple.Create(500, "Good"), Tuple.Create(1499, "Good"),
			Tuple.Create(1500, "Great"), Tuple.Create(2999, "Great"), Tuple.Create(3000, "Pugtastic!") })
		{
			// LevelDistance has a non-public setter, so it is reached by reflection.
			typeof(PugRunAchievementService).GetProperty("LevelDistance").GetSetMethod(true).Invoke(Achievements, new object[] { rank.Item1 });
			RecordsService.instance.singleRunDistance = rank.Item1;
			// Reloading level 5 each time makes the tally read the new values, and two frames let
			// it set its text.
			SceneManager.LoadScene(5);
			Engine.Run(2);
			Assert.Equal(rank.Item2, Find<TallyManager>().m_rankText.Text);
		}
	}

	[Fact]
	public void RetryShowsADueAdThenLoadsTheRunShopReturnsToTheResultsAndMenuLoadsTheTitle()
	{
		// A fresh temp data folder holding a saved prefs file is booted, so the results screen
		// starts from known prefs.
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"PugRandomNumberGenKey-1\":3}");
		Boot.Scene(5, data);
		WaitForTheResults();

		// Shop opens from the results screen. Its back button returns to a new TallyManager in
		// level 5 once the shop is gone.
		Boot.Click("Shop");
		Boot.RunUntil(() => Find<ShopItemScrollerView>() != null && Find<ShopItemScrollerView>().backButton.controlIsEnabled);
		TallyManager before = Find<TallyManager>();
		Boot.Click("ShopBackButton");
		Boot.RunUntil(() => Find<TallyManager>() != before && Find<ShopManager>() == null);
		Assert.Equal(5, Application.loadedLevel);

		WaitForTheResults();
		// Retry shows the Exit_Results interstitial before the run (level 2) loads.
		string log = Boot.Log(() =>
		{
			Boot.Click("Retry");
			Boot.RunUntil(() => Application.loadedLevel == 2);
		});
		Assert.Contains("shows interstitial Exit_Results", log);

		SceneManager.LoadScene(5);
		WaitForTheResults();
		DailyGiveService.dailyGiveAvailable = false;
		Boot.Click("Menu");
		Boot.RunUntil(() => Application.loadedLevel == 1);
	}
}
