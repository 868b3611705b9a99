/*
 * Holds one shop item scroller's settings: parent frame, store category, transition flag and its
 * own ShopCoinModel. IapGatePassed subscriptions go straight to that coin model, and new-item
 * counts are fetched from the inventory service on each read.
 */
using System;

public class ShopItemScrollerModel : Model {
	/// <summary>
	/// Handlers are stored on shopCoinModel's IapRequested event, so they fire whenever that model
	/// raises it.
	/// </summary>
	public event Action IapGatePassed {
		add { shopCoinModel.IapRequested += value; }
		remove { shopCoinModel.IapRequested -= value; }
	}

	// derived properties
	public int newCostumeCount { get { return ServiceLocator.Get.GetService<InventoryService>().GetNewItemCount(StoreCategory.Costume); } }
	public int newPowerUpCount { get { return ServiceLocator.Get.GetService<InventoryService>().GetNewItemCount(StoreCategory.PowerUps); } }
	public int newUtilityCount { get { return ServiceLocator.Get.GetService<InventoryService>().GetNewItemCount(StoreCategory.Utilities); } }
	public int newAccessoryCount { get { return ServiceLocator.Get.GetService<InventoryService>().GetNewItemCount(StoreCategory.Accessories); } }

	public ShopItemScrollerModel(HierarchyFrameUpdate parent, StoreCategory category, bool doTransition)
	  : base() {
		this.parent = parent;
		this.category = category;
		this.doTransition = doTransition;
		// Must be set here because the event accessors dereference it.
		this.shopCoinModel = new ShopCoinModel();
	}

	public HierarchyFrameUpdate parent { get; private set; }
	public StoreCategory category { get; private set; }
	public bool doTransition { get; private set; }
	public ShopCoinModel shopCoinModel { get; private set; }
}
