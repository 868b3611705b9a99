using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop screen, made from its prefab by the title and the results screen. It loads the items'
/// store icons and shows one category screen at a time. Another category (a tab, the coin store)
/// is opened by having the parent reload the shop; back returns to the parent, and play starts a
/// run where the parent has one.
/// </summary>
public class ShopManager : Manager
{
	const StoreCategory FIRST_CATEGORY = StoreCategory.PowerUps;

	/// <summary>
	/// Set while the parent reloads the shop to open another category.
	/// </summary>
	static bool s_reloading;
	static StoreCategory s_reloadCategory;

	public ShopItemScrollerPresenter m_categoryScreenPrefab;
	public UIButton3D m_playButton;

	/// <summary>
	/// The items' store icons by StoreIconPath.
	/// </summary>
	public Dictionary<string, Texture2D> m_loadedTextures = new Dictionary<string, Texture2D>();

	HierarchyFrameUpdate m_parent;
	ShopItemScrollerPresenter m_categoryScreen;

	public override void Init(HierarchyFrameUpdate parentMaster)
	{
		m_parent = parentMaster;
		LoadTextures();

		m_playButton.SetValueChangedDelegate(OnPlayClicked);
		m_playButton.gameObject.SetActive(m_parent is MainMenuManager);

		if (s_reloading)
		{
			s_reloading = false;
			OpenStore(s_reloadCategory, false);
		}
		else
		{
			OpenStore(FIRST_CATEGORY, true);
		}
	}

	void LoadTextures()
	{
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		List<InventoryItemBase> items = new List<InventoryItemBase>();
		items.AddRange(inventory.PowerUpList);
		items.AddRange(inventory.UtilitiesList);
		items.AddRange(inventory.CostumeList);
		items.AddRange(inventory.AccessoryList);
		items.AddRange(inventory.IAPList);
		foreach (InventoryItemBase item in items)
		{
			if (!m_loadedTextures.ContainsKey(item.StoreIconPath))
			{
				Texture2D icon = Resources.Load(item.StoreIconPath, typeof(Texture2D)) as Texture2D;
				if (icon != null)
				{
					m_loadedTextures.Add(item.StoreIconPath, icon);
				}
			}
		}
	}

	void OpenStore(StoreCategory category, bool doTransition)
	{
		m_categoryScreen = Instantiate(m_categoryScreenPrefab) as ShopItemScrollerPresenter;
		m_categoryScreen.transform.parent = transform;
		m_categoryScreen.transform.localPosition = Vector3.zero;
		m_categoryScreen.GoWith(new ShopItemScrollerModel(this, category, doTransition));
	}

	/// <summary>
	/// The category screen was left by back: the inventory (with what is worn and what is no
	/// longer new) is saved, the store-exit ad is asked for, and the parent comes back.
	/// </summary>
	public void MenuClickFromOutside(StoreCategory category)
	{
		ServiceLocator.Get.GetService<InventoryService>().SaveState();
		ServiceLocator.Get.GetService<PugAdManager>().ShowAd_ExitStore();

		MainMenuManager mainMenu = m_parent as MainMenuManager;
		if (mainMenu != null)
		{
			mainMenu.ShopCloseGotoMenu();
		}
		TallyManager tally = m_parent as TallyManager;
		if (tally != null)
		{
			tally.ShopCloseGotoTally();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// The category screen asked for another category: the parent reloads the shop, which then
	/// opens it.
	/// </summary>
	public void ForceStoreToOpenFromOutside(StoreCategory category)
	{
		s_reloading = true;
		s_reloadCategory = category;

		MainMenuManager mainMenu = m_parent as MainMenuManager;
		if (mainMenu != null)
		{
			mainMenu.ForceShopToReload();
		}
		TallyManager tally = m_parent as TallyManager;
		if (tally != null)
		{
			tally.ForceShopToReload();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Taken only while the category screen takes taps (not in a transition or under a popup).
	/// </summary>
	void OnPlayClicked(IUIObject btn)
	{
		if (!m_categoryScreen.View.backButton.controlIsEnabled)
		{
			return;
		}
		m_playButton.controlIsEnabled = false;
		m_categoryScreen.TransitionOut(GotoGame);
	}

	void GotoGame()
	{
		ServiceLocator.Get.GetService<InventoryService>().SaveState();
		(m_parent as MainMenuManager).ShopCloseGotoGame();
	}
}
