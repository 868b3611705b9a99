/*
 * Drives the shop through the title scene with simulated clicks, key input and stepped frames. It
 * checks listings, prices, buying, equipping, exit ads, the purchase gate, new-item counters and
 * scrolling. Each test boots scene 0 and adjusts inventory through the locator. OpenShop then
 * loads scene 1, waits for the title's shop button to accept input, taps it and waits for the shop
 * view. Reboots on the returned data folder show what was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests
{
	static InventoryService Inventory
	{
		get { return ServiceLocator.Get.GetService<InventoryService>(); }
	}

	/// <summary>
	/// Found anew on every read, so it is null before the shop appears and after it closes;
	/// OpenShop and the exit-ad test wait on exactly that.
	/// </summary>
	static ShopItemScrollerView View
	{
		get { return UnityEngine.Object.FindObjectOfType<ShopItemScrollerView>(); }
	}

	/// <summary>Opens the title of the started app and taps its Shop button.</summary>
	static void OpenShop()
	{
		OpenTitle();
		Boot.RunUntil(TitleButtonsEnabled);
		Boot.Click("ShopButton");
		// Waits until the view exists and its back button is enabled before any click inside the
		// shop.
		Boot.RunUntil(() => View != null && View.backButton.controlIsEnabled);
	}

	/// <summary>
	/// True only once the title's ShopButton exists and its UIButton3D accepts input; used after
	/// loading the title and after leaving the shop.
	/// </summary>
	static bool TitleButtonsEnabled()
	{
		GameObject shopButton = GameObject.Find("ShopButton");
		return shopButton != null && shopButton.GetComponent<UIButton3D>().controlIsEnabled;
	}

	static void OpenTitle()
	{
		// Scene 1 is the title, given two frames to start.
		SceneManager.LoadScene(1);
		Engine.Run(2);
	}

	/// <summary>A tab (or the coin store) reloads the shop through its parent, two frames on.</summary>
	static void OpenTab(string tab)
	{
		Boot.Click(tab);
		Engine.Run(3);
	}

	static string Price
	{
		get { return View.priceText.Text; }
	}

	[Fact]
	public void EachCategoryListsItsItemsAndATapShowsTheItemAndTabsSwitch()
	{
		Boot.Scene(0);
		// The preset level is what the level bar offset and the visible upgrade button below
		// reflect.
		Inventory.SetPowerUpUpgradeLevel("Magnet", 3);
		OpenShop();
		Assert.Equal("Treats", View.shopName.Text);
		// The first list entry is the category header, followed by one entry per treat.
		Assert.Equal(new[] { "ShopHeader_store_treats", "ShopItem_Boy", "ShopItem_CoinBag", "ShopItem_Eraser", "ShopItem_FloatBalloon", "ShopItem_Magnet" },
			Enumerable.Range(0, View.scrollList.Count).Select(i => View.scrollList.GetItem(i).gameObject.name));

		Boot.Click("ShopItem_Magnet");
		Assert.Equal("Magnet", View.itemName.Text);
		Assert.Equal("About Magnet.", View.description.Text);
		Assert.Equal(8000.ToString("N0"), Price);
		Assert.Equal("Magnet", View.itemIcon.material.mainTexture.name);
		Assert.Equal(0.4f, View.itemLevel.material.mainTextureOffset.x, 3);
		Assert.True(View.upgradeButtonGameObj.activeSelf);
		// Tapping an item disables that item's own list button.
		Assert.False(GameObject.Find("ShopItem_Magnet").GetComponent<ShopItemScrollListItem>().controlIsEnabled);

		// Switching to Bites selects Revive with a shown quantity of 3 and disables only the
		// active tab's button; the reload leaves exactly one ShopManager.
		OpenTab("UtilityTab");
		Assert.Equal("Bites", View.shopName.Text);
		Assert.Equal("Revive", View.itemName.Text);
		Assert.Equal("Bites purchased! 3", View.quantityText.Text);
		Assert.False(View.utilityStoreButton.controlIsEnabled);
		Assert.True(View.powerUpStoreButton.controlIsEnabled);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ShopManager>());
	}

	[Fact]
	public void PriceShowsCoinsOrWearingOrInClosetOrFullyUpgradedOrTheStoresPrice()
	{
		Boot.Scene(0);
		// At level 5 the Boy reads as fully upgraded, so neither the buy nor the upgrade button
		// shows.
		Inventory.SetPowerUpUpgradeLevel("Boy", 5);
		OpenShop();
		Assert.Equal("Fully upgraded", Price);
		Assert.False(View.buyButtonGameObj.activeSelf || View.upgradeButtonGameObj.activeSelf);

		// The worn costume shows Wearing with the check icon, while an unowned one shows its coin
		// price with lock and coin icons.
		OpenTab("CostumeTab");
		Assert.Equal("Wearing", Price);
		Assert.True(View.checkIcon.enabled);
		Boot.Click("ShopItem_Greta");
		Assert.Equal(5000.ToString("N0"), Price);
		Assert.True(View.lockIcon.enabled && View.coinIcon.enabled);

		OpenTab("AccessoryTab");
		Assert.Equal("Wearing", Price);
		Boot.Click("ShopItem_Headwear_bow");
		Assert.Equal(2500.ToString("N0"), Price);

		// Opening the coin store from outside takes three frames like a tab; it shows the store's
		// price text instead of a coin amount and hides the coin button.
		UnityEngine.Object.FindObjectOfType<ShopManager>().ForceStoreToOpenFromOutside(StoreCategory.IAP_Coins);
		Engine.Run(3);
		Assert.Equal("Coins", View.shopName.Text);
		Assert.Equal("$1.99", Price);
		Assert.False(View.coinButtonMasterObj.activeSelf);
	}

	[Fact]
	public void YesBuysWithCoinsRaisingTheLevelOrQuantityAndSaves()
	{
		string data = Boot.Scene(0);
		// From 6000 coins, the Boy at 5000 leaves 1000 and shows the next level's price of 10000;
		// the Revive then takes the remaining 1000, leaving 0.
		Inventory.AddCoins(6000);
		OpenShop();
		Boot.Click("ShopBuyButton");
		Assert.Equal("Buy The Boy", UnityEngine.Object.FindObjectOfType<PopUpPanelYesNoIconManager>().m_headerText.Text);
		Boot.Click("PopupYesButton");
		Assert.Equal(1000, Inventory.coins);
		Assert.Equal(1, Inventory.GetPowerUpUpgradeLevel("Boy"));
		Assert.Equal(10000.ToString("N0"), Price);
		Assert.Equal(1000.ToString("N0"), View.coinPresenter.View.coinText.Text);

		OpenTab("UtilityTab");
		Boot.Click("ShopBuyButton");
		Boot.Click("PopupYesButton");
		Assert.Equal(0, Inventory.coins);
		Assert.Equal("Bites purchased! 4", View.quantityText.Text);

		// The reboot reads back coins, the Boy level and the Revive quantity, so each purchase was
		// persisted.
		Boot.Scene(0, data);
		Assert.Equal(0, Inventory.coins);
		Assert.Equal(1, Inventory.GetPowerUpUpgradeLevel("Boy"));
		Assert.Equal(4, Inventory.GetUtilityDataByType("Revive").quantity);
	}

	[Fact]
	public void TooFewCoinsOffersTheCoinStoreAndBackOnAPopupIsNo()
	{
		Boot.Scene(0);
		// 100 coins is below the Boy's 5000 price, so buying brings up the not-enough popup.
		Inventory.AddCoins(100);
		OpenShop();
		Boot.Click("ShopBuyButton");
		Assert.Equal("Not enough coins", UnityEngine.Object.FindObjectOfType<PopUpPanelYesNoManager>().m_headerText.Text);
		// Escape is pressed for one frame, then one more frame runs; the popup is gone and the
		// shop remains.
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Engine.Run(1);
		Assert.Null(UnityEngine.Object.FindObjectOfType<PopUpPanelYesNoManager>());
		Assert.NotNull(View);

		Boot.Click("ShopBuyButton");
		Boot.Click("PopupYesButton");
		// Yes on the not-enough popup switches to the coin store within three frames, leaving
		// coins and level untouched.
		Engine.Run(3);
		Assert.NotNull(GameObject.Find("ShopItem_IAP_Coins_2"));
		Assert.Equal(100, Inventory.coins);
		Assert.Equal(0, Inventory.GetPowerUpUpgradeLevel("Boy"));
	}

	[Fact]
	public void BoughtCostumeAndAccessoryArePutOnAndTakenOffAndKeptAfterBack()
	{
		string data = Boot.Scene(0);
		// 7500 is Greta's 5000 plus the bow's 2500, so both buys leave exactly 0 coins.
		Inventory.AddCoins(7500);
		OpenShop();
		OpenTab("CostumeTab");
		Boot.Click("ShopItem_Greta");
		Boot.Click("ShopBuyButton");
		Boot.Click("PopupYesButton");
		Assert.Equal("In closet", Price);
		Assert.Equal("Put on", View.upgradeButton.spriteText.Text);
		// On an owned costume the upgrade button reads Put on and equips it.
		Boot.Click("ShopUpgradeButton");
		Assert.Equal("Greta", Inventory.GetCurrentCostume());
		Assert.Equal("Wearing", Price);

		OpenTab("AccessoryTab");
		Boot.Click("ShopItem_Headwear_bow");
		Boot.Click("ShopBuyButton");
		Boot.Click("PopupYesButton");
		Boot.Click("ShopUpgradeButton");
		Assert.True(Inventory.IsAccessoryEquipped("Headwear_bow"));
		// Putting on the default headwear replaces the bow in the Headwear slot; the bow then
		// shows In closet and is put back on before leaving.
		Boot.Click("ShopItem_Headwear_default");
		Boot.Click("ShopUpgradeButton");
		Assert.Equal("Headwear_default", Inventory.GetCurrentAccessory("Headwear"));
		Boot.Click("ShopItem_Headwear_bow");
		Assert.Equal("In closet", Price);
		Boot.Click("ShopUpgradeButton");
		Boot.Click("ShopBackButton");
		// Seventy frames are run after Back before the reboot checks what was saved.
		Engine.Run(70);

		Boot.Scene(0, data);
		Assert.Equal("Greta", Inventory.GetCurrentCostume());
		Assert.Equal("Headwear_bow", Inventory.GetCurrentAccessory("Headwear"));
		Assert.Equal(0, Inventory.coins);
	}

	[Fact]
	public void AfterTheThirdPlayEverySecondExitFromTheStoreShowsItsAd()
	{
		// A fresh data folder is seeded with a PlayerPrefs.json entry before booting, so the app
		// starts from that stored value instead of defaults.
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"PugRandomNumberGenKey-1\":3}");
		Boot.Scene(0, data);
		// Each call opens the shop from the title and returns only the log from the back click
		// until the view is gone.
		Func<string> exitStore = () =>
		{
			OpenShop();
			return Boot.Log(() => { Boot.Click("ShopBackButton"); Boot.RunUntil(() => View == null); });
		};

		// Exits alternate: the first and third show the Exit_Store interstitial, and the second
		// shows none.
		Assert.Contains("shows interstitial Exit_Store", exitStore());
		Assert.DoesNotContain("shows interstitial", exitStore());
		Assert.Contains("shows interstitial Exit_Store", exitStore());
	}

	[Fact]
	public void CoinButtonShowsTheGateThenTheCoinStoreWhereBuyingIsAnsweredUnpaidAndAddsNothing()
	{
		Boot.Scene(0);
		OpenShop();
		string log = Boot.Log(() => Boot.Click("CoinButton"));
		Assert.Contains("shows the purchase gate", log);
		PopUpSwipePresenter gate = UnityEngine.Object.FindObjectOfType<PopUpSwipePresenter>();
		// The side to swipe is read from the gate's description key, and that arrow is held for
		// ten frames.
		KeyCode side = gate.View.descriptionText.text == "store_gate_right" ? KeyCode.RightArrow : KeyCode.LeftArrow;
		for (int i = 0; i < 10; i++)
			Engine.Run(1, new InputState { keys = { side } });
		Engine.Run(3);
		Assert.Equal("$1.99", Price);
		log = Boot.Log(() => Boot.Click("ShopBuyButton"));
		// The purchase is answered as failed, so no coins are added and the player is not marked
		// premium.
		Assert.Contains("PurchaseProduct(coins_2) - failed", log);
		Assert.Equal(0, Inventory.coins);
		Assert.False(ServiceLocator.Get.GetService<PugAdManager>().isPremiumUser);
	}

	[Fact]
	public void BackKeyLeavesToTheTitle()
	{
		Boot.Scene(0);
		OpenShop();
		// Escape in the shop returns to scene 1 with no ShopManager left.
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Boot.RunUntil(TitleButtonsEnabled);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ShopManager>());
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void NewCountersShowPerTabUntilTheItemIsShownAndStaySeenAfterBack()
	{
		string data = Boot.Scene(0);
		Inventory.GetPowerUpDataByType("Eraser").isNew = true;
		Inventory.CostumeList[1].isNew = true;
		OpenShop();
		Assert.Equal("1", View.powerUpsNewText.Text);
		Assert.True(View.costumesNewIcon.activeSelf);
		Assert.False(View.utilitiesNewIcon.activeSelf);
		Assert.True(GameObject.Find("ShopItem_Eraser").GetComponent<ShopItemScrollListItem>().m_newText.GetComponent<Renderer>().enabled);

		Boot.Click("ShopItem_Eraser");
		Boot.Click("ShopItem_Boy");
		Assert.False(View.powerUpsNewIcon.activeSelf);
		Assert.False(GameObject.Find("ShopItem_Eraser").GetComponent<ShopItemScrollListItem>().m_newText.GetComponent<Renderer>().enabled);
		Boot.Click("ShopBackButton");
		Engine.Run(70);

		Boot.Scene(0, data);
		Assert.Equal(0, Inventory.GetNewItemCount(StoreCategory.PowerUps));
		Assert.Equal(1, Inventory.GetNewItemCount(StoreCategory.Costume));
	}

	[Fact]
	public void ArrowsScrollByARowAndHideAtEachEnd()
	{
		Boot.Scene(0);
		OpenShop();
		// Opening lands at 1/6 and one up click reaches 0, hiding the up arrow; seven down clicks
		// end at 1, where the down arrow hides.
		Assert.Equal(1f / 6, View.scrollList.ScrollPosition, 3);
		Assert.True(View.scrollListUpArrow.enabled && View.scrollListDownArrow.enabled);
		Boot.Click("ShopUpArrow");
		Assert.Equal(0f, View.scrollList.ScrollPosition);
		Assert.False(View.scrollListUpArrow.enabled || View.upArrow.controlIsEnabled);
		for (int i = 0; i < 7; i++)
			Boot.Click("ShopDownArrow");
		Assert.Equal(1f, View.scrollList.ScrollPosition);
		Assert.False(View.scrollListDownArrow.enabled || View.downArrow.controlIsEnabled);
		Assert.True(View.scrollListUpArrow.enabled);
	}

	[Fact]
	public void PlayLeavesTheShopForARun()
	{
		Boot.Scene(0);
		OpenShop();
		Boot.Click("ShopPlayButton");
		// Play passes once scene 3, the run scene, is loaded.
		Boot.RunUntil(() => Application.loadedLevel == 3);
	}

	[Fact]
	public void SwipeGateWaitsAndFailsWhenPushedToTheOtherSideOrOnBack()
	{
		Boot.Scene(0);
		OpenTitle();
		// The gate prefab is loaded from Resources and driven directly by a model holding the
		// title, left and right text keys.
		PopUpSwipePresenter gate = UnityEngine.Object.Instantiate(Resources.Load<PopUpSwipePresenter>("PopUpSwipe"));
		PopUpSwipeModel model = new PopUpSwipeModel("store_gate_title", "store_gate_left", "store_gate_right");
		int passed = 0, failed = 0;
		model.SwipeSucceeded += () => passed++;
		model.SwipeFailed += () => failed++;
		gate.GoWith(model);
		Assert.Equal(0, passed);
		bool right = gate.View.descriptionText.text == "store_gate_right";
		Assert.Equal(right ? "Ask a grown-up to slide to the right." : "Ask a grown-up to slide to the left.", gate.View.m_descriptionText.GetComponent<SpriteText>().Text);
		for (int i = 0; i < 10; i++)
			Engine.Run(1, new InputState { keys = { right ? KeyCode.LeftArrow : KeyCode.RightArrow } });
		Assert.Equal(1, failed);
		Assert.False(gate.enabled);

		// Back fails a gate too.
		UnityEngine.Object.DestroyImmediate(gate.gameObject);
		// A fresh gate on the same model fails again on Escape, raising the count to 2.
		UnityEngine.Object.Instantiate(Resources.Load<PopUpSwipePresenter>("PopUpSwipe")).GoWith(model);
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Assert.Equal(2, failed);
	}

	[Fact]
	public void EquipPopupWrapsTheIconsAndAPickRunsItsCallbackAndCloses()
	{
		Boot.Scene(0);
		OpenTitle();
		// The popup is built by hand, with every button, text and renderer field it uses given a
		// new object.
		PopUpPanelEquipManager popup = new GameObject("Equip").AddComponent<PopUpPanelEquipManager>();
		popup.m_leftIconButton = new GameObject("Left").AddComponent<UIButton3D>();
		popup.m_centerIconButton = new GameObject("EquipCenter").AddComponent<UIButton3D>();
		popup.m_rightIconButton = new GameObject("Right").AddComponent<UIButton3D>();
		popup.m_cancelButton = new GameObject("Cancel").AddComponent<UIButton3D>();
		popup.m_headerText = new GameObject("Header").AddComponent<SpriteText>();
		popup.m_descriptionText = new GameObject("Text").AddComponent<SpriteText>();
		popup.m_iconLeftRenderer = new GameObject("L").AddComponent<Renderer>();
		popup.m_iconCenterRenderer = new GameObject("C").AddComponent<Renderer>();
		popup.m_iconRightRenderer = new GameObject("R").AddComponent<Renderer>();
		Texture2D a = new Texture2D(), b = new Texture2D();
		string picked = null;
		popup.Init(null);
		// Two textures fill three slots, and the right slot receives the first texture again.
		popup.SetData("Pick", "One", () => picked = "left", () => picked = "center", () => picked = "right", new[] { a, b }, null);
		Assert.Same(a, popup.m_iconRightRenderer.material.mainTexture);
		// Clicking the center runs its callback and destroys the popup's object.
		Boot.Click("EquipCenter");
		Assert.Equal("center", picked);
		Assert.Null(GameObject.Find("Equip"));
	}
}
