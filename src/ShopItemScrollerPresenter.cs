/*
 * Drives one shop page. It fills a scroll list with the items of the opened store category and
 * shows the selected item's price, level, description and buy, upgrade or wear buttons. Button
 * presses become coin purchases, real-money purchases, costume or accessory changes, or a switch
 * to another category. Go copies the category from the model and runs DoInit, which wires the
 * view's buttons, builds the list and selects the first item through the DisplayedItem setter, the
 * one place that redraws the item panel. The m_buttonClicked guard, set through EnableButtons and
 * the buttonClicked property, is checked by the click handlers and lowered again by popups and
 * purchase callbacks. Leaving the page goes through the ShopManager parent, which is told what to
 * open next before this object destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime;
using QuameVio.Localization;


/// <summary>
/// Model supplies the category, parent, transition flag, coin model and new-item counts read here;
/// View holds every widget this class touches.
/// </summary>
public class ShopItemScrollerPresenter : MBGenericViewComponentPresenter<ShopItemScrollerModel, ShopItemScrollerView>
{
    /// <summary>
    /// Item whose details fill the panel; it is written only through the DisplayedItem setter, so
    /// every change redraws the panel.
    /// </summary>
    InventoryItemBase   m_displayedItem;
    /// <summary>
    /// Guard flag read at the top of the click handlers; it is true while buttons are disabled, a
    /// popup is up or a purchase is pending. It is set through EnableButtons or the buttonClicked
    /// property, so the buy and upgrade buttons follow it.
    /// </summary>
    bool                m_buttonClicked;
    /// <summary>
    /// Owning shop manager, cast from the HierarchyFrameUpdate passed to DoInit. It holds the
    /// loaded store icon textures and is asked to open the next page. A failed cast leaves it null.
    /// </summary>
    ShopManager         m_parent;
    /// <summary>
    /// Category this page shows; it stays PetShop until Go copies Model.category. DoInit, the
    /// scroll bounds and the back navigation all read it.
    /// </summary>
    StoreCategory       m_categoryOpened    = StoreCategory.PetShop;
    /// <summary>
    /// Localization key for the wear button label when the displayed accessory is already equipped.
    /// </summary>
    const string        TAKE_OFF = "store_takeoff";

    /// <summary>
    /// Localization keys passed to LabelManager and FontManager; none of them is reassigned in this
    /// class.
    /// </summary>
    static string PURCHASE_TEXT_ID              = "game_dialog_buy";
    static string UPGRADE_TEXT_ID               = "upgrade_lowercase";
    static string DO_YOU_WANT_TO_BUY_ID         = "store_buy_item";
    static string COINS_QUESTION                = "coins_question";
    static string YOU_HAVE_TEXT_ID              = "store_bites_purchased";
    static string FULLY_UPGRADED_TEXT_ID        = "store_fullyupgrade";
    static string CURRENCY_TEXT_ID              = "currency_symbol";
    static string COSTUME_WEARING_TEXT          = "store_costume_wearing";
    static string COSTUME_IN_CLOSET_TEXT        = "store_costume_in_closet";
    static string COSTUME_WEAR_ME_TEXT          = "store_costume_puton";

    /// <summary>
    /// Runs the page's in and out animations; it is created in DoInit, its transition-in callback
    /// unlocks the buttons, and OnDestroy cleans it up.
    /// </summary>
    UIAnimatorSequencerController m_animSeqController;
    /// <summary>
    /// Most recently opened popup, kept so OnDestroy can remove it if the page goes away while it
    /// is still showing; each Show method overwrites it.
    /// </summary>
    GameObject m_activePopup;

    /// <summary>
    /// Price label position captured in DoInit before any offset is applied, so the DisplayedItem
    /// setter rebuilds the label position from this base instead of stacking offsets.
    /// </summary>
    Vector3 m_priceTextNormal;

    /// <summary>
    /// Tracks whether HandleIapGatePassed is subscribed to the model, so Bind does not add it
    /// twice.
    /// </summary>
    bool    m_bound;

    /// <summary>
    /// Resolved through the service locator on every access rather than cached.
    /// </summary>
    RALRENOR.Framework.IPurchaseService purchaseService
    {
        get { return ServiceLocator.Get.GetService<RALRENOR.Framework.IPurchaseService>(); }
    }

    /// <summary>
    /// Looked up on each use, the same way as purchaseService.
    /// </summary>
    PugRunAchievementService achievementService
    {
        get { return ServiceLocator.Get.GetService<PugRunAchievementService>(); }
    }


    /// <summary>
    /// Redraws the item panel by assigning DisplayedItem to itself, which reruns the setter and,
    /// through it, UpdateNewCounters. When nothing is displayed yet, only the badges and row states
    /// are refreshed, because the setter reads the item straight away.
    /// </summary>
    private void UpdateHUD()
    {
        if (DisplayedItem != null)
        {
            DisplayedItem = DisplayedItem;
        }
        else
        {
            UpdateNewCounters();
        }
    }

    /// <summary>
    /// Entry point. It needs a model, and the category must be copied from it before DoInit,
    /// because DoInit builds the list from Category. The coin display is started after the page is
    /// built.
    /// </summary>
    public override void Go()
    {
        if (Model == null)
        {
            Debug.LogError("[" + Time.time + "] ShopItemScrollerPresenter is missing a model!");
            return;
        }

        Debug.Log("[" + Time.time + "] ShopItemScrollerPresenter is Go()ing.");

        Category = Model.category;

        DoInit(Model.parent, Model.doTransition);
        View.coinPresenter.GoWith( Model.shopCoinModel );
    }

    /// <summary>
    /// Subscribes to the model's IAP gate event once; a second call only logs a warning.
    /// </summary>
    public override void Bind()
    {
        if (m_bound)
        {
            Debug.LogWarning("{" + Time.realtimeSinceStartup + "} ShopItemScrollerPresenter was asked to Bind() but it is already m_bound!");
            return;
        }

        Model.IapGatePassed += HandleIapGatePassed;

        m_bound = true;
    }

    /// <summary>
    /// Unsubscribes even when not bound; removing a handler that was never added leaves the event
    /// unchanged.
    /// </summary>
    public override void Unbind()
    {
        if (!m_bound)
        {
            Debug.LogWarning("{" + Time.realtimeSinceStartup + "} ShopItemScrollerPresenter was asked to Unbind() but it isn't m_bound.");
        }

        Model.IapGatePassed -= HandleIapGatePassed;

        m_bound = false;
    }

    /// <summary>
    /// Builds the page. It wires the view's buttons, sets the background depths, fills the scroll
    /// list for Category and selects its first item, then locks all buttons until the transition in
    /// finishes. parentMaster must be a ShopManager, because list building reads its loaded
    /// textures.
    /// </summary>
    private void DoInit( HierarchyFrameUpdate parentMaster, bool DoTransitionIn )
    {
        // Captured before the first DisplayedItem assignment below, which offsets the label from
        // this base.
        m_priceTextNormal = View.priceText.transform.localPosition;
        m_parent = parentMaster as ShopManager;

        // Buy and upgrade share one handler; OnBuyButtonClick decides from the displayed item
        // whether a press buys, upgrades or wears.
        View.backButton.SetValueChangedDelegate(OnBackClicked);
        View.buyButton.SetValueChangedDelegate(OnBuyButtonClick);
        View.upgradeButton.SetValueChangedDelegate(OnBuyButtonClick);
        View.upArrow.SetValueChangedDelegate(OnUpArrowClick);
        View.downArrow.SetValueChangedDelegate(OnDownArrowClick);
        View.clickEaterTop.SetValueChangedDelegate(OnClickEaterClick);
        View.clickEaterBottom.SetValueChangedDelegate(OnClickEaterClick);
        View.costumeSwapButton.SetValueChangedDelegate(OpenCostumeStoreClick);
        View.utilityStoreButton.SetValueChangedDelegate(OpenUtilityStoreClick);
        View.powerUpStoreButton.SetValueChangedDelegate(OpenPowerUpStoreClick);
        View.accessoryStoreButton.SetValueChangedDelegate(OpenAccessoryStoreClick);

        // The cover starts hidden; it is shown only while a real-money purchase waits for
        // PurchaseResponse.
        View.blackCover.SetActive(false);
        View.blackCover.GetComponent<Renderer>().enabled = false;

        // The transition-in callback is set here and passed again to TransitionIn below.
        m_animSeqController = new UIAnimatorSequencerController(View.shopItemAnimSeq);
        m_animSeqController.SetTransitionInCallback(TransitionInDone);

        // The utility, IAP, costume and power-up backgrounds are pushed to their own depths, 2, 4,
        // 6 and 8. The case for the opened category below moves its background to depth 0.
        Vector3 pos;
        pos = View.utilitiesBkg.transform.localPosition;
        pos.z = 2.0f;
        View.utilitiesBkg.transform.localPosition = pos;
        pos = View.IAPBkg.transform.localPosition;
        pos.z = 4.0f;
        View.IAPBkg.transform.localPosition = pos;
        pos = View.costumeBkg.transform.localPosition;
        pos.z = 6.0f;
        View.costumeBkg.transform.localPosition = pos;
        pos = View.powerUpBkg.transform.localPosition;
        pos.z = 8.0f;
        View.powerUpBkg.transform.localPosition = pos;

        // On a fresh page nothing is displayed yet, so this only refreshes the badges.
        UpdateHUD();

        // Each category case adds a header row where it has one, then one row per inventory entry,
        // with m_arrayIndex set to that entry's index in its inventory list. Header rows carry
        // index -1, which OnScrollListClick ignores.
        View.scrollList.ClearList(true);
        switch (Category)
        {
            case StoreCategory.Accessories:
                pos = View.accBkg.transform.localPosition;
                pos.z = 0.0f;
                View.accBkg.transform.localPosition = pos;
                View.coinButtonMasterObj.gameObject.SetActive(true);
                View.shopName.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(StoreCategoryNames.Accessory_Shop_Name)), FontManager.GetFontMaterial(LabelManager.GetFontID(StoreCategoryNames.Accessory_Shop_Name)));
                View.shopName.Text = LabelManager.GetTextID(StoreCategoryNames.Accessory_Shop_Name);
                {
                    // Header row: index -1 and a null texture, with a localization key as its
                    // fourth argument.
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    sh.Init(-1, null, StoreCategory.Accessories, "store_accs");
                    sh.SetValueChangedDelegate(OnScrollListClick);
                    View.scrollList.AddItem(sh);
                }
                for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().AccessoryList.Length; ++i)
                {
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    // Every accessory's StoreIconPath must be among the parent's loaded textures;
                    // only the costume case below checks for a missing key.
                    sh.Init(i, m_parent.m_loadedTextures[ServiceLocator.Get.GetService<InventoryService>().AccessoryList[i].StoreIconPath], StoreCategory.Accessories);
                    sh.SetValueChangedDelegate(OnScrollListClick);
                    View.scrollList.AddItem(sh);
                }
                // Selecting entry 0 redraws the panel, so the inventory list must not be empty.
                DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().AccessoryList[0];
                // The initial scroll position comes from GetStartingScrollPosition; for example,
                // with 5 rows it is 1/5 = 0.2.
                View.scrollList.ScrollListTo(GetStartingScrollPosition());
                break;
            // The coin page hides the coin button row that the other pages show.
            case StoreCategory.IAP_Coins:
                pos = View.IAPBkg.transform.localPosition;
                pos.z = 0.0f;
                View.IAPBkg.transform.localPosition = pos;
                View.coinButtonMasterObj.gameObject.SetActive(false);
                View.shopName.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(StoreCategoryNames.IAPCoins_Shop_Name)), FontManager.GetFontMaterial(LabelManager.GetFontID(StoreCategoryNames.IAPCoins_Shop_Name)));
                View.shopName.Text = LabelManager.GetTextID(StoreCategoryNames.IAPCoins_Shop_Name);
                // Only IAP entries marked m_inStore get a row, but each row keeps its full-list
                // index i, so OnScrollListClick can still index IAPList directly. For example, if
                // entry 1 is not in the store, the row for entry 2 still carries 2.
                for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().IAPList.Length; ++i)
                {
                    if (ServiceLocator.Get.GetService<InventoryService>().IAPList[i].m_inStore)
                    {
                        ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                        sh.Init(i, m_parent.m_loadedTextures[ServiceLocator.Get.GetService<InventoryService>().IAPList[i].StoreIconPath], StoreCategory.IAP_Coins);
                        sh.SetValueChangedDelegate(OnScrollListClick);
                        View.scrollList.AddItem(sh);
                    }
                }
                // Displays IAPList[0] whether or not that entry is marked m_inStore.
                DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().IAPList[0];
                View.scrollList.ScrollListTo(GetStartingScrollPosition());
                break;
            case StoreCategory.PowerUps:
                pos = View.powerUpBkg.transform.localPosition;
                pos.z = 0.0f;
                View.powerUpBkg.transform.localPosition = pos;
                View.coinButtonMasterObj.gameObject.SetActive(true);
                View.shopName.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(StoreCategoryNames.PowerUp_Shop_Name)), FontManager.GetFontMaterial(LabelManager.GetFontID(StoreCategoryNames.PowerUp_Shop_Name)));
                View.shopName.Text = LabelManager.GetTextID(StoreCategoryNames.PowerUp_Shop_Name);
                {
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    // This header row is tagged PetShop rather than the list category; with index
                    // -1 it is never selected, and UpdateNewCounters never disables it.
                    sh.Init(-1, null, StoreCategory.PetShop, "store_treats");
                    sh.SetValueChangedDelegate(OnScrollListClick);
                    View.scrollList.AddItem(sh);
                }
                for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().PowerUpList.Length; ++i)
                {
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    sh.Init(i, m_parent.m_loadedTextures[ServiceLocator.Get.GetService<InventoryService>().PowerUpList[i].StoreIconPath], StoreCategory.PowerUps);
                    sh.SetValueChangedDelegate(OnScrollListClick);
                    View.scrollList.AddItem(sh);
                }
                DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().PowerUpList[0];
                View.scrollList.ScrollListTo(GetStartingScrollPosition());
                break;
            case StoreCategory.Utilities:
                pos = View.utilitiesBkg.transform.localPosition;
                pos.z = 0.0f;
                View.utilitiesBkg.transform.localPosition = pos;
                View.coinButtonMasterObj.gameObject.SetActive(true);
                View.shopName.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(StoreCategoryNames.Utility_Shop_Name)), FontManager.GetFontMaterial(LabelManager.GetFontID(StoreCategoryNames.Utility_Shop_Name)));
                View.shopName.Text = LabelManager.GetTextID(StoreCategoryNames.Utility_Shop_Name);
                {
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    sh.Init(-1, null, StoreCategory.PetShop, "store_bites");
                    sh.SetValueChangedDelegate(OnScrollListClick);
                    View.scrollList.AddItem(sh);
                }
                for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().UtilitiesList.Length; ++i)
                {
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    sh.Init(i, m_parent.m_loadedTextures[ServiceLocator.Get.GetService<InventoryService>().UtilitiesList[i].StoreIconPath], StoreCategory.Utilities);
                    sh.SetValueChangedDelegate(OnScrollListClick);
                    View.scrollList.AddItem(sh);
                }
                DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().UtilitiesList[0];
                View.scrollList.ScrollListTo(GetStartingScrollPosition());
                break;
            case StoreCategory.Costume:
                pos = View.costumeBkg.transform.localPosition;
                pos.z = 0.0f;
                View.costumeBkg.transform.localPosition = pos;
                View.shopName.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(StoreCategoryNames.Costume_Shop_Name)), FontManager.GetFontMaterial(LabelManager.GetFontID(StoreCategoryNames.Costume_Shop_Name)));
                View.shopName.Text = LabelManager.GetTextID(StoreCategoryNames.Costume_Shop_Name);
                {
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    sh.Init(-1, null, StoreCategory.PetShop, "store_costumes");
                    sh.SetValueChangedDelegate(OnScrollListClick);
                    View.scrollList.AddItem(sh);
                }
                for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().CostumeList.Length; ++i)
                {
                    ShopItemScrollListItem sh = GameObject.Instantiate(View.scrollPrefab) as ShopItemScrollListItem;
                    // Costumes are the only list that checks for a missing icon. A costume without
                    // one gets no row, only a warning, and the remaining rows still carry their
                    // CostumeList indices.
                    if (m_parent.m_loadedTextures.ContainsKey(ServiceLocator.Get.GetService<InventoryService>().CostumeList[i].StoreIconPath))
                    {
                        sh.Init(i, m_parent.m_loadedTextures[ServiceLocator.Get.GetService<InventoryService>().CostumeList[i].StoreIconPath], StoreCategory.Costume);
                        sh.SetValueChangedDelegate(OnScrollListClick);
                        View.scrollList.AddItem(sh);
                    }
                    else
                    {
                        Debug.LogWarning("[" + Time.time + "] Could not find a store icon " + ServiceLocator.Get.GetService<InventoryService>().CostumeList[i].StoreIconPath);
                    }
                }
                DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().CostumeList[0];
                View.scrollList.ScrollListTo(GetStartingScrollPosition());
                break;
        }

        // Disables the tab of the page that is already open; on the coin page that is the coin
        // button.
        switch (Category)
        {
            case StoreCategory.IAP_Coins:
                View.coinButton.controlIsEnabled = false;
                break;
            case StoreCategory.PowerUps:
                View.powerUpStoreButton.controlIsEnabled = false;
                break;
            case StoreCategory.Costume:
                View.costumeSwapButton.controlIsEnabled = false;
                break;
            case StoreCategory.Utilities:
                View.utilityStoreButton.controlIsEnabled = false;
                break;
        }

        // All buttons stay locked until TransitionInDone runs, either when the animation ends or
        // right away when no transition was asked for. TransitionInDone then re-enables them and
        // disables the open page's tab again.
        EnableButtons(false);
        if (DoTransitionIn == true)
        {
            m_animSeqController.TransitionIn(TransitionInDone);
        } else {
            TransitionInDone();
        }

        // OnDestroy removes this subscription.
        ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackButtonPressed;
    }

    /// <summary>
    /// Shows each category's new-item badge only when its model count is above zero. For example, a
    /// count of 3 shows the icon and the text 3, while 0 hides both, although the text is still
    /// written. It then finds the displayed item's index in its own inventory list, disables the
    /// matching scroll row and re-enables every other row.
    /// </summary>
    void UpdateNewCounters()
    {
        bool enabled = Model.newCostumeCount > 0;
        View.costumesNewIcon.SetActive(enabled);
        View.costumesNewText.Hide(!enabled);
        View.costumesNewText.Text = Model.newCostumeCount.ToString();

        enabled = Model.newPowerUpCount > 0;
        View.powerUpsNewIcon.SetActive(enabled);
        View.powerUpsNewText.Hide(!enabled);
        View.powerUpsNewText.Text = Model.newPowerUpCount.ToString();

        enabled = Model.newUtilityCount > 0;
        View.utilitiesNewIcon.SetActive(enabled);
        View.utilitiesNewText.Hide(!enabled);
        View.utilitiesNewText.Text = Model.newUtilityCount.ToString();

        enabled = Model.newAccessoryCount > 0;
        View.accessoriesNewIcon.SetActive(enabled);
        View.accessoriesNewText.Hide(!enabled);
        View.accessoriesNewText.Text = Model.newAccessoryCount.ToString();

        if (View.scrollList.Count > 0 && DisplayedItem != null)
        {
            StoreCategory itemCategory = DisplayedItem.Category();
            // -2 is the no-match value: header rows carry -1 and item rows carry 0 or more, so if
            // the id is not found, no row is disabled.
            int indexOfItemToDisable = -2;
            switch (itemCategory)
            {
                case StoreCategory.IAP_Coins:
                    // Linear search by id; because the loop does not break, the last matching
                    // index wins if ids repeat.
                    for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().IAPList.Length; ++i)
                    {
                        if (ServiceLocator.Get.GetService<InventoryService>().IAPList[i].id == DisplayedItem.id)
                        {
                            indexOfItemToDisable = i;
                        }
                    }
                    break;
                case StoreCategory.PowerUps:
                    for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().PowerUpList.Length; ++i)
                    {
                        if (ServiceLocator.Get.GetService<InventoryService>().PowerUpList[i].id == DisplayedItem.id)
                        {
                            indexOfItemToDisable = i;
                        }
                    }
                    break;
                case StoreCategory.Utilities:
                    for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().UtilitiesList.Length; ++i)
                    {
                        if (ServiceLocator.Get.GetService<InventoryService>().UtilitiesList[i].id == DisplayedItem.id)
                        {
                            indexOfItemToDisable = i;
                        }
                    }
                    break;
                case StoreCategory.Costume:
                    for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().CostumeList.Length; ++i)
                    {
                        if (ServiceLocator.Get.GetService<InventoryService>().CostumeList[i].id == DisplayedItem.id)
                        {
                            indexOfItemToDisable = i;
                        }
                    }
                    break;
                case StoreCategory.Accessories:
                    for (int i = 0; i < ServiceLocator.Get.GetService<InventoryService>().AccessoryList.Length; ++i)
                    {
                        if (ServiceLocator.Get.GetService<InventoryService>().AccessoryList[i].id == DisplayedItem.id)
                        {
                            indexOfItemToDisable = i;
                        }
                    }
                    break;
            }

            // Rows are matched on both category and array index, because the same index exists in
            // every inventory list.
            for (int i = 0; i < View.scrollList.Count; ++i)
            {
                ShopItemScrollListItem item = View.scrollList.GetItem(i) as ShopItemScrollListItem;
                if (item != null)
                {
                    // Every row refreshes its own new label here, so the badges and the rows
                    // update in the same pass.
                    item.UpdateNewText();
                    if (item.m_itemCategory == itemCategory && item.m_arrayIndex == indexOfItemToDisable)
                    {
                        item.EnableButton( false );
                    }
                    else
                    {
                        item.EnableButton( true );
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Sets the arrow state each frame. With the default bounds of 0 and 1, position 0.5 turns both
    /// arrows on. Position 1 or more turns only the down arrow off, and position 0 or less turns
    /// only the up arrow off; in those two cases the other arrow keeps its previous state. The coin
    /// page uses -0.07 as its top bound.
    /// </summary>
    void Update()
    {
        // An empty list leaves the arrows as they are.
        if( View.scrollList.Count < 1 )
        {
            return;
        }

        if (View.scrollList.ScrollPosition > GetTopScrollListBoundary())
        {
            if (View.scrollList.ScrollPosition < GetBottomScrollListBoundary())
            {
                View.scrollListUpArrow.enabled 		= true;
                View.scrollListDownArrow.enabled 	= true;
                View.upArrow.controlIsEnabled       = true;
                View.downArrow.controlIsEnabled     = true;
            }
            else
            {
                View.scrollListDownArrow.enabled    = false;
                View.downArrow.controlIsEnabled     = false;
            }
        }
        else
        {
            View.scrollListUpArrow.enabled          = false;
            View.upArrow.controlIsEnabled           = false;
        }
    }

    /// <summary>
    /// Acts on the back-button event only when the service reports more than one listener; it then
    /// takes the same path as the on-screen back button, whose handler ignores its argument.
    /// </summary>
    void OnBackButtonPressed( int numListeners )
    {
        if( numListeners > 1 )
        {
            OnBackClicked( null );
        }
    }

    // PUBLIC
    public StoreCategory Category
    {
        get
        {
            return m_categoryOpened;
        }
        set
        {
            m_categoryOpened = value;
        }
    }

    /// <summary>
    /// Locks the buttons before the out animation, so nothing can be pressed while it plays;
    /// doneCallback is handed to the animator controller.
    /// </summary>
    public void TransitionOut(Action doneCallback)
    {
        EnableButtons(false);
        m_animSeqController.TransitionOut(doneCallback);
    }

    /// <summary>
    /// Sets the buy, coin, back, upgrade, arrow and three tab buttons in one pass and keeps the
    /// guard in step. Disabling raises m_buttonClicked, so the click handlers return early;
    /// enabling lowers it.
    /// </summary>
    void EnableButtons(bool enabled)
    {
        View.buyButton.controlIsEnabled             = enabled;
        View.coinButton.controlIsEnabled	        = enabled;
        View.backButton.controlIsEnabled	        = enabled;
        View.upgradeButton.controlIsEnabled	        = enabled;
		View.downArrow.controlIsEnabled             = enabled;
		View.upArrow.controlIsEnabled		        = enabled;
        View.powerUpStoreButton.controlIsEnabled    = enabled;
        View.costumeSwapButton.controlIsEnabled     = enabled;
        View.utilityStoreButton.controlIsEnabled    = enabled;
        // Goes through the property, which writes the buy and upgrade states again with the same
        // value.
        buttonClicked = !enabled;
    }

    /// <summary>
    /// Unlocks the page after the transition in. The switch then disables the open category's tab
    /// again, because EnableButtons(true) has just turned it on.
    /// </summary>
    void TransitionInDone()
    {
        EnableButtons(true);

        switch( Category )
        {
            case StoreCategory.IAP_Coins:
                View.coinButton.controlIsEnabled = false;
                break;
            case StoreCategory.PowerUps:
                View.powerUpStoreButton.controlIsEnabled = false;
                break;
            case StoreCategory.Costume:
                View.costumeSwapButton.controlIsEnabled = false;
                break;
            case StoreCategory.Utilities:
                View.utilityStoreButton.controlIsEnabled = false;
                break;
        }
    }

    /// <summary>
    /// Setting this is the only redraw path for the item panel, and the value must not be null
    /// because the setter reads it at once. It refreshes the badges and row states, resets the
    /// lock, hanger and check icons, then fills in price, description, icon, level bar, name and
    /// quantity. It also picks which of the buy or upgrade buttons shows and finally marks the item
    /// as no longer new.
    /// </summary>
    public InventoryItemBase DisplayedItem
    {
        get
        {
            return m_displayedItem;
        }
        set
        {
            m_displayedItem = value;

            UpdateNewCounters();

            // All three state icons start hidden, and the category branches below switch on at
            // most one of them.
            View.lockIcon.enabled = false;
            View.hangerIcon.enabled = false;
            View.checkIcon.enabled = false;

            // For coin items with a CoinCost of 0, the price label shows a status text instead of
            // a number: wearing or in closet for costumes and accessories, fully upgraded for
            // everything else.
            if (m_displayedItem.isRealMoney == false)
            {
                if (m_displayedItem.CoinCost == 0)
                {
                    View.priceText.transform.localPosition = m_priceTextNormal;
                    View.coinIcon.enabled = false;

                    if( m_displayedItem.Category() == StoreCategory.Costume )
                    {
                        // Costume and accessory status labels sit at costumePriceOffset from the
                        // base position.
                        View.priceText.transform.localPosition = m_priceTextNormal + View.costumePriceOffset;
                        CostumeItem costumeItem = m_displayedItem as CostumeItem;
                        if (costumeItem.id == ServiceLocator.Get.GetService<InventoryService>().GetCurrentCostume())
                        {
                            View.priceText.Text = LabelManager.GetTextID(COSTUME_WEARING_TEXT);
                        }
                        else
                        {
                            View.priceText.Text = LabelManager.GetTextID(COSTUME_IN_CLOSET_TEXT);
                        }
                    }
                    else if (m_displayedItem.Category() == StoreCategory.Accessories)
                    {
                        View.priceText.transform.localPosition = m_priceTextNormal + View.costumePriceOffset;
                        AccessoryItem accItem = m_displayedItem as AccessoryItem;
                        string accId = accItem.id;

				        InventoryService inventoryService = ServiceLocator.Get.GetService<InventoryService>();

				        if (inventoryService.IsAccessoryEquipped(accId))
				        {
                            View.priceText.Text = LabelManager.GetTextID(COSTUME_WEARING_TEXT);
				        }
                        else
                        {
                            View.priceText.Text = LabelManager.GetTextID(COSTUME_IN_CLOSET_TEXT);
                        }
                    }
                    else
                    {
                        View.priceText.Text = LabelManager.GetTextID(FULLY_UPGRADED_TEXT_ID);
                    }
                }
                else
                {
                    // Costume and accessory prices also shift right by half the coin icon's width
                    // (bounds.extents.x), which keeps them clear of the icon.
                    if ((m_displayedItem.Category() == StoreCategory.Costume) || (m_displayedItem.Category() == StoreCategory.Accessories))
                    {
                        View.priceText.transform.localPosition = m_priceTextNormal + View.costumePriceOffset + (Vector3.right * View.coinIcon.bounds.extents.x);
                    }
                    else
                    {
                        View.priceText.transform.localPosition = m_priceTextNormal;
                    }
                    View.coinIcon.enabled = true;
                    // N0 groups thousands with no decimals in the current culture; for example,
                    // 1500 becomes 1,500 under en-US.
                    View.priceText.Text = m_displayedItem.CoinCost.ToString("N0");

                    // The coin icon is placed from the label's final position plus its TopLeft.x
                    // and the view's coinIconOffset, so this must run after the label text and
                    // position are set.
                    Vector3 tempVec = View.priceText.transform.localPosition;
                    tempVec.x += View.priceText.TopLeft.x;
                    tempVec += View.coinIconOffset;
                    View.coinIcon.transform.localPosition = tempVec;
                }
            }
            else
            {
                // For real-money items, the price starts as the m_defaultPrice of the IAPList
                // entry with the matching m_amazonAppStoreSKU. The purchase service's formatted
                // price replaces it when the service reports a Price other than the text 0.00. An
                // empty or null result shows "...".
                View.coinIcon.enabled = false;
                string price = string.Empty;
                IAPItem iapItem = m_displayedItem as IAPItem;
                if( iapItem != null )
                {
                    string priceNumber = "0.00";
                    string formattedPrice = "$0.00";
                    string productID = string.Empty;

                    InventoryService inventoryService = ServiceLocator.Get.GetService<InventoryService>();

                    productID = iapItem.m_amazonAppStoreSKU;

                    // If several entries share the SKU, the last one's default price is kept.
                    if (inventoryService.IAPList.Length > 0)
                    {
                        for (int i = 0; i < inventoryService.IAPList.Length; ++i)
                        {
                            if (productID == inventoryService.IAPList[i].m_amazonAppStoreSKU)
                            {
                                price = inventoryService.IAPList[i].m_defaultPrice;
                            }
                        }
                    }
                            
                    // The product data is fetched once for each field it supplies.
                    priceNumber = purchaseService.GetProductData(productID).Price;
                    formattedPrice = purchaseService.GetProductData(productID).FormattedPrice;

                    // Price is compared as text, so only the exact string 0.00 keeps the default
                    // price.
                    if( priceNumber != "0.00" )
                    {
                        price = formattedPrice;
                    }
                }

                if( price == null || price == string.Empty )
                {
                    price = "...";
                }

                View.priceText.Text = price;
            }

            View.description.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(m_displayedItem.Description)), FontManager.GetFontMaterial(LabelManager.GetFontID(m_displayedItem.Description)));
            View.description.Text = LabelManager.GetTextID(m_displayedItem.Description);
            // A missing texture key sets the icon texture to null.
            View.itemIcon.material.mainTexture = m_parent.m_loadedTextures.ContainsKey(m_displayedItem.StoreIconPath) ? m_parent.m_loadedTextures[m_displayedItem.StoreIconPath] : null;

            // The level bar shows only for items with a MaxLevel. Its texture is shifted by (Level
            // - 1) times textureOffsetMultiplier; for example, Level 3 with a multiplier of 0.2
            // gives 0.4, while Levels 0 and 1 both give 0.
            if (m_displayedItem.MaxLevel > 0)
            {
                View.itemLevelGameObj.SetActive(true);
                Vector2 offset = View.itemLevel.material.mainTextureOffset;
                if (m_displayedItem.Level == 0)
                {
                    offset.x = 0f;
                }
                else
                {
                    offset.x = (m_displayedItem.Level-1)*View.textureOffsetMultiplier;
                }
                View.itemLevel.material.mainTextureOffset = offset;
            }
            else
            {
                View.itemLevelGameObj.SetActive(false);
            }

            View.itemName.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(m_displayedItem.Name)), FontManager.GetFontMaterial(LabelManager.GetFontID(m_displayedItem.Name)));
            View.itemName.Text = LabelManager.GetTextID(m_displayedItem.Name);
            // Only utilities show an owned quantity; for example, a quantity of 12 appends 12
            // after the localized label.
            if (m_displayedItem.Category() == StoreCategory.Utilities)
            {
                View.quantityText.SetFont(FontManager.GetFontTextAsset(LabelManager.GetFontID(YOU_HAVE_TEXT_ID)), FontManager.GetFontMaterial(LabelManager.GetFontID(YOU_HAVE_TEXT_ID)));
                View.quantityText.Text = LabelManager.GetTextID(YOU_HAVE_TEXT_ID) + " " + (m_displayedItem as UtilityItem).quantity.ToString("N0");
            }
            else
            {
                View.quantityText.Text = string.Empty;
            }

            //enable purchase buttons
            if (m_displayedItem.Category() == StoreCategory.PowerUps && m_displayedItem.Level >= 0)
            {
                // The costume and accessory branches relabel this shared button, so power-ups call
                // ResetText on it before it is shown.
                LSpriteText lSpriteText = View.upgradeButton.spriteText as LSpriteText;
                if( lSpriteText != null )
                {
                    lSpriteText.ResetText();
                }

                if (m_displayedItem.Level == 0)
                {
                    View.lockIcon.enabled = true;
                    View.buyButton.controlIsEnabled = true;
                    View.buyButtonGameObj.SetActive(true);
                    View.upgradeButton.controlIsEnabled = false;
                    View.upgradeButtonGameObj.SetActive(false);
                }
                else if (m_displayedItem.Level < DisplayedItem.MaxLevel)
                {
                    View.upgradeButton.controlIsEnabled = true;
                    View.upgradeButtonGameObj.SetActive(true);
                    View.buyButton.controlIsEnabled = false;
                    View.buyButtonGameObj.SetActive(false);
                }
                else
                {
                    View.upgradeButton.controlIsEnabled = false;
                    View.upgradeButtonGameObj.SetActive(false);
                    View.buyButton.controlIsEnabled = false;
                    View.buyButtonGameObj.SetActive(false);
                }
            }
            else
            {
                View.upgradeButton.controlIsEnabled = false;
                View.upgradeButtonGameObj.SetActive(false);
                View.buyButton.controlIsEnabled = true;
                View.buyButtonGameObj.SetActive(true);
            }

            // For costumes, the upgrade button becomes the wear button. A CoinCost above 0 shows
            // buy with the lock. A CoinCost of 0, which OnBuyButtonClick treats as wearable, shows
            // the check icon and no button for the current costume, and otherwise the hanger icon
            // and the wear button.
            if (m_displayedItem.Category() == StoreCategory.Costume)
            {
                LSpriteText lSpriteText = View.upgradeButton.spriteText as LSpriteText;
                if( lSpriteText != null )
                {
                    lSpriteText.ChangeLocalizedText(COSTUME_WEAR_ME_TEXT);
                }

                if (m_displayedItem.CoinCost > 0)
                {
                    View.lockIcon.enabled = true;
                    View.buyButton.controlIsEnabled = true;
                    View.buyButtonGameObj.SetActive(true);
                }
                else
                {
                    View.buyButton.controlIsEnabled = false;
                    View.buyButtonGameObj.SetActive(false);
                    CostumeItem costItem = m_displayedItem as CostumeItem;
                    if (ServiceLocator.Get.GetService<InventoryService>().GetCurrentCostume() == costItem.id)
                    {
                        View.upgradeButton.controlIsEnabled = false;
                        View.upgradeButtonGameObj.SetActive(false);
                        View.checkIcon.enabled = true;
                    }
                    else
                    {
                        View.hangerIcon.enabled = true;
                        View.upgradeButton.controlIsEnabled = true;
                        View.upgradeButtonGameObj.SetActive(true);
                    }
                }
            }

            // Accessories at Level 0 show buy with the lock. At any other level they show the
            // check icon if equipped, or else the hanger and the wear button. The button's label
            // switches between take-off and wear depending on whether the accessory is equipped.
            if (m_displayedItem.Category() == StoreCategory.Accessories)
            {
                AccessoryItem accItem = m_displayedItem as AccessoryItem;

                LSpriteText lSpriteText = View.upgradeButton.spriteText as LSpriteText;
                if( lSpriteText != null )
                {
				    if( ServiceLocator.Get.GetService<InventoryService>().IsAccessoryEquipped(accItem.id) )
				    {
					    lSpriteText.ChangeLocalizedText(TAKE_OFF);
				    }
				    else
				    {
					    lSpriteText.ChangeLocalizedText(COSTUME_WEAR_ME_TEXT);
				    }
                }
					

                if (m_displayedItem.Level == 0)
                {
                    View.lockIcon.enabled = true;
                    View.buyButton.controlIsEnabled = true;
                    View.buyButtonGameObj.SetActive(true);
                }
                else
                {
                    View.buyButton.controlIsEnabled = false;
                    View.buyButtonGameObj.SetActive(false);

                    if( ServiceLocator.Get.GetService<InventoryService>().IsAccessoryEquipped(accItem.id) )
                    {
                        View.upgradeButton.controlIsEnabled = false;
                        View.upgradeButtonGameObj.SetActive(false);
                        View.checkIcon.enabled = true;
                    }
                    else
                    {
                        View.hangerIcon.enabled = true;
                        View.upgradeButton.controlIsEnabled = true;
                        View.upgradeButtonGameObj.SetActive(true);
                    }
                }
            }

            // Clears the new flag on every item that gets displayed, including each page's first
            // item.
            m_displayedItem.SetNew( false );
        }
    }

    // BUTTONS CALLBACKS
    void OnScrollListClick(IUIObject btn)
    {
        // Maps a tapped row back to its inventory entry by category and m_arrayIndex and displays
        // it; header rows with index -1 are ignored and play no sound.
        ShopItemScrollListItem scrollListItem = btn as ShopItemScrollListItem;
        if( scrollListItem != null )
        {
            if (scrollListItem.m_arrayIndex >= 0)
            {
                ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.MENU_SELECT_1);
                switch (scrollListItem.m_itemCategory)
                {
                    case StoreCategory.IAP_Coins:
                        DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().IAPList[scrollListItem.m_arrayIndex];
                        break;
                    case StoreCategory.PowerUps:
                        DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().PowerUpList[scrollListItem.m_arrayIndex];
                        break;
                    case StoreCategory.Utilities:
                        DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().UtilitiesList[scrollListItem.m_arrayIndex];
                        break;
                    case StoreCategory.Costume:
                        DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().CostumeList[scrollListItem.m_arrayIndex];
                        break;
                    case StoreCategory.Accessories:
                        DisplayedItem = ServiceLocator.Get.GetService<InventoryService>().AccessoryList[scrollListItem.m_arrayIndex];
                        break;
                }
            }
        }
        else
        {
            Debug.LogWarning("[" + Time.time + "] - " + GetType() + "::OnScrollListClick() - Got a click but cannot figure out how to set the Item Displayed.");
        }
    }

    /// <summary>
    /// Ignored while the guard is raised; otherwise it locks the page and runs the out animation,
    /// after which TransitionDoneBackClick hands control to the parent.
    /// </summary>
    void OnBackClicked(IUIObject btn)
    {
        if( m_buttonClicked )
            return;

        EnableButtons(false);
        TransitionOut(TransitionDoneBackClick);
    }

    /// <summary>
    /// Does nothing when either click eater is pressed.
    /// </summary>
    void OnClickEaterClick(IUIObject btn)
    {
    }

    /// <summary>
    /// Tells the parent which category was left, then destroys this object, which runs OnDestroy.
    /// </summary>
    void TransitionDoneBackClick()
    {
        m_parent.MenuClickFromOutside( Category );
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Clears the view delegates set in DoInit, stops the animator, removes an open popup and
    /// leaves the back-button event.
    /// </summary>
    void OnDestroy()
    {
        View.backButton.SetValueChangedDelegate(null);
        View.buyButton.SetValueChangedDelegate(null);
        View.upgradeButton.SetValueChangedDelegate(null);
        View.downArrow.SetValueChangedDelegate(null);
        View.upArrow.SetValueChangedDelegate(null);
        View.clickEaterTop.SetValueChangedDelegate(null);
        View.clickEaterBottom.SetValueChangedDelegate(null);
        View.costumeSwapButton.SetValueChangedDelegate(null);
        View.utilityStoreButton.SetValueChangedDelegate(null);
        View.powerUpStoreButton.SetValueChangedDelegate(null);

        m_animSeqController.CleanUp();

        if( m_activePopup != null )
        {
            GameObject.Destroy( m_activePopup );
        }

        ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackButtonPressed;
    }

    /// <summary>
    /// Runs when the model raises IapGatePassed. It is ignored while another action is in progress;
    /// otherwise it sends the player toward the coin store.
    /// </summary>
    void HandleIapGatePassed()
    {
        if( m_buttonClicked )
            return;
            
        buttonClicked = false;
        ForceMoneyStoreToOpen();
    }

    /// <summary>
    /// Handles both buy and upgrade presses and locks the page first. Each path ends in a popup
    /// whose close callback unlocks the page, in a purchase service callback, or in a direct call
    /// to DefaultClosePopupCallback.
    /// </summary>
    void OnBuyButtonClick(IUIObject btn)
    {
        if( m_buttonClicked )
            return;

        EnableButtons(false);

        // A real-money purchase needs purchases enabled, network reachability and a passing
        // CheckLevel; any failure shows the purchase-failed or level-limit popup instead.
        if (DisplayedItem.isRealMoney == true)
        {
            if (purchaseService.PurchaseEnabled() == true)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    if( CheckLevel() == true )
                    {
                        // The cover stays up until one of the PurchaseResponse outcomes hides it.
                        View.blackCover.SetActive(true);
                        View.blackCover.GetComponent<Renderer>().enabled = true;

                        IAPItem iapItem = DisplayedItem as IAPItem;
                        if( iapItem != null )
                        {
                            Debug.Log("[" + Time.time + "] Attempting to purchase " + iapItem);
                            // The purchase service is asked to buy the SKU held in
                            // m_amazonAppStoreSKU, and PurchaseResponse receives the outcome.
                            purchaseService.PurchaseProduct( iapItem.m_amazonAppStoreSKU, PurchaseResponse );
                        }
                        else
                        {
                            ShowPopupOk("store_purchasefailed_title", "store_purchasefailed_description", DefaultClosePopupCallback);
                        }
                    }
                    else
                    {
                        ShowPopupOk("item_level_limit_title", "item_level_limit_text", DefaultClosePopupCallback);
                    }
                }
                else
                {
                    ShowPopupOk("store_purchasefailed_title", "store_purchasefailed_description", DefaultClosePopupCallback);
                }
            }
            else
            {
                ShowPopupOk("store_purchasefailed_title", "store_purchasefailed_description", DefaultClosePopupCallback);
            }
        }
        else
        {
            // A coin purchase needs at least CoinCost coins, and the cost must not be negative;
            // for example, 500 coins against a cost of 750 leads to the cannot-afford popup.
            int itemCost = DisplayedItem.CoinCost;

            if (ServiceLocator.Get.GetService<InventoryService>().coins >= (itemCost) && itemCost >= 0)
            {
                {
                    // A costume with a CoinCost of 0 is worn at once, with no popup and no coins
                    // taken.
                    if (DisplayedItem.Category() == StoreCategory.Costume && DisplayedItem.CoinCost == 0)
                    {
                        CostumeItem costItem = DisplayedItem as CostumeItem;
                        ServiceLocator.Get.GetService<InventoryService>().SetCurrentCostume(costItem.id);
                        Dictionary<string, string> parms = new Dictionary<string, string>();
                        parms.Add("CostumeId", costItem.id);
                        ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_Costume_Wear", parms);
                        DefaultClosePopupCallback();
                        UpdateHUD();
                    }
                    else if (DisplayedItem.Category() == StoreCategory.Accessories && DisplayedItem.Level > 0)
                    {
                        // An accessory above Level 0 toggles. If it is equipped, the default
                        // accessory for its slot from AccessoryItem.GetDefault is equipped in its
                        // place; otherwise the accessory itself is equipped. The analytics event
                        // records the id that was actually set.
                        InventoryService inventoryService = ServiceLocator.Get.GetService<InventoryService>();

                        AccessoryItem accItem = DisplayedItem as AccessoryItem;
                        string accId = accItem.id;
                        string itemSlot = AccessoryItem.GetSlot(accId);

                        // take off if it is already equipped
                        if (inventoryService.IsAccessoryEquipped(accId))
                        {
                            Debug.Log("[" + Time.time + "] Determined player already has accessory " + accId + " equipped. Taking it off by equipping default accessory.");
                            accId = AccessoryItem.GetDefault( itemSlot );
                        }
                        else
                        {
                            Debug.Log("[" + Time.time + "] Determined player does not have accessory " + accId + " equipped. Equipping it.");
                        }

                        inventoryService.SetCurrentAccessory(accId);

                        Dictionary<string, string> parms = new Dictionary<string, string>();
                        parms.Add("AccessoryId", accId);
                        ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_Accessory_Wear", parms);
                        DefaultClosePopupCallback();
                        UpdateHUD();
                    }
                    else
                    {
                        // Levelled items already at MaxLevel get the level-limit popup instead of
                        // an offer.
                        if( CheckLevel() == true )
                        {
							// An upgrade is an item with a MaxLevel that is already above Level 0.
							// For example, a power-up at Level 2 of 5 gets the upgrade popup,
							// while one at Level 0 gets the purchase popup with its coin price.
							bool isUpgrade = false;
							if (DisplayedItem.MaxLevel > 0 && DisplayedItem.Level != 0)
							{
								isUpgrade = true;
							}
							if (isUpgrade == true)
							{
								string popupTitle = LabelManager.GetTextID(UPGRADE_TEXT_ID) + " " + LabelManager.GetTextID(DisplayedItem.Name);
								string popupBody = LabelManager.GetTextID(DisplayedItem.GetUpgradePopupText());

								// Confirming runs DoCoinBuyItem; cancelling unlocks the page.
								ShowPopupYesNoIcon(
									popupTitle,
									popupBody,
									DoCoinBuyItem, DefaultClosePopupCallback,
									m_parent.m_loadedTextures[DisplayedItem.StoreIconPath],
									UPGRADE_TEXT_ID);
							}
							else
							{
								string popupTitle = LabelManager.GetTextID(PURCHASE_TEXT_ID) + " " + LabelManager.GetTextID(DisplayedItem.Name);
								string popupBody = LabelManager.GetTextID(DO_YOU_WANT_TO_BUY_ID) + " " + DisplayedItem.CoinCost.ToString("N0") + " " + LabelManager.GetTextID(COINS_QUESTION);

								ShowPopupYesNoIcon(
									popupTitle,
									popupBody,
									DoCoinBuyItem, DefaultClosePopupCallback,
									m_parent.m_loadedTextures[DisplayedItem.StoreIconPath],
									PURCHASE_TEXT_ID);
                            }
                        }
                        else
                        {
                            ShowPopupOk("item_level_limit_title", "item_level_limit_text", DefaultClosePopupCallback);
                        }
                    }
                }
            }
            else
            {
                // Outside the coin page the shortfall is logged; either way, the player is offered
                // the coin store.
                if( Category != StoreCategory.IAP_Coins )
                {
                    ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_PetShop - NotEnoughCoins");
                }
                ShowPopupYesNo("store_cannotafford_title", "store_cannotafford_description", ForceMoneyStoreToOpen, DefaultClosePopupCallback);
            }
        }
    }

    /// <summary>
    /// Steps down by the amount from GetStartingScrollPosition and clamps at the bottom bound. For
    /// example, with 8 rows the step is 0.125, so 0.9 becomes 1.025 and is clamped to 1.0.
    /// </summary>
    void OnDownArrowClick(IUIObject btn)
    {
        if( m_buttonClicked )
            return;

        View.scrollList.ScrollPosition += GetStartingScrollPosition();

        float max = GetBottomScrollListBoundary();
        if (View.scrollList.ScrollPosition > max)
        {
            View.scrollList.ScrollPosition = max;
        }

    }

    /// <summary>
    /// Mirror of the down arrow, clamped at the top bound, which is -0.07 on the coin page and 0
    /// elsewhere.
    /// </summary>
    void OnUpArrowClick(IUIObject btn)
    {
        if( m_buttonClicked )
            return;

        View.scrollList.ScrollPosition -= GetStartingScrollPosition();

        float min = GetTopScrollListBoundary();
        if (View.scrollList.ScrollPosition < min)
        {
            View.scrollList.ScrollPosition = min;
        }
    }

    /// <summary>
    /// Lower scroll limit used by Update and the up arrow.
    /// </summary>
    float GetTopScrollListBoundary()
    {
        if (Category == StoreCategory.IAP_Coins)
        {
            return -0.07f;
        }
        return 0.0f;
    }

    /// <summary>
    /// Upper scroll limit, the same for every category.
    /// </summary>
    float GetBottomScrollListBoundary()
    {
        return 1.0f;
    }

    /// <summary>
    /// Serves as both the start position and the arrow step. The coin page uses 0.07. Fewer than 4
    /// rows give 2.0, which the arrow handlers clamp to a bound in one press. Otherwise it is one
    /// row's share; for example, 10 rows give 0.1.
    /// </summary>
    float GetStartingScrollPosition()
    {
        if (Category == StoreCategory.IAP_Coins)
        {
            return 0.07f;
        }
        if (View.scrollList.Count < 4)
        {
            return 2.0f;
        }
        return 1.0f / View.scrollList.Count;
    }

    /// <summary>
    /// Each Show method instantiates its prefab, records it in m_activePopup and, when the prefab
    /// has the expected manager, initialises it with the callbacks. DefaultClosePopupCallback is
    /// passed as the close callback, so closing unlocks the page. Only this variant logs and plays
    /// a sound.
    /// </summary>
    void ShowPopupOk(string header, string body, Action okCallback)
    {
        Debug.Log("[" + Time.time + "] Showing pop up with header " + header + " and body " + body + ".");
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.TOGGLE_BUTTON_OFF);
        m_activePopup = GameObject.Instantiate( View.popupOkPrefab ) as GameObject;
        PopUpPanelOkManager popup = m_activePopup.GetComponent( typeof( PopUpPanelOkManager ) ) as PopUpPanelOkManager;
        if (popup != null)
        {
            popup.Init();
            popup.SetData(header, body, okCallback, DefaultClosePopupCallback);
        }
    }

    /// <summary>
    /// Yes/no variant; the two callbacks decide what each choice does, and closing still unlocks
    /// the page.
    /// </summary>
    void ShowPopupYesNo(string header, string body, Action yesCallback, Action noCallback)
    {
        m_activePopup = GameObject.Instantiate( View.popupYesNoPrefab ) as GameObject;
        PopUpPanelYesNoManager popup = m_activePopup.GetComponent( typeof( PopUpPanelYesNoManager ) ) as PopUpPanelYesNoManager;
        if (popup != null)
        {
            popup.Init();
            popup.SetData(header, body, yesCallback, noCallback, DefaultClosePopupCallback);
        }
    }

    /// <summary>
    /// Adds an item icon and a localization key that the popup uses for its font.
    /// </summary>
    void ShowPopupYesNoIcon(string header, string body, Action yesCallback, Action noCallback, Texture2D icon, string localizedFontID)
    {
        m_activePopup = GameObject.Instantiate( View.popupYesNoIconPrefab ) as GameObject;
        PopUpPanelYesNoIconManager popup = m_activePopup.GetComponent( typeof( PopUpPanelYesNoIconManager ) ) as PopUpPanelYesNoIconManager;
        if (popup != null)
        {
            popup.Init();
            popup.SetData(header, body, yesCallback, noCallback, icon, DefaultClosePopupCallback, localizedFontID);
        }
    }

    /// <summary>
    /// Shared close and cancel callback: unlocks every button and lowers the guard.
    /// </summary>
    void DefaultClosePopupCallback()
    {
        EnableButtons( true );
    }

    /// <summary>
    /// Opens the coin store only when the network is reachable and purchases are enabled; otherwise
    /// it shows the connection popup, whose close unlocks this page.
    /// </summary>
    void ForceMoneyStoreToOpen()
    {
        if( Application.internetReachability == NetworkReachability.NotReachable || !purchaseService.PurchaseEnabled() )
        {
            ShowPopupOk("game_connectionfailed", "game_facebook_failed_description", DefaultClosePopupCallback);
            return;
        }

        TransitionDoneForceMoneyStoreToOpen();
    }

    /// <summary>
    /// Called directly, with no out animation: the parent opens the coin page and this object is
    /// destroyed at once, so OnDestroy runs its cleanup.
    /// </summary>
    void TransitionDoneForceMoneyStoreToOpen()
    {
        m_parent.ForceStoreToOpenFromOutside(StoreCategory.IAP_Coins);
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Category switchers: each Force method calls its TransitionDone partner, which asks the
    /// parent to open that category and then destroys this page.
    /// </summary>
    void ForceCostumeStoreToOpen()
    {
        TransitionDoneForceCostumeStoreToOpen();
    }

    void TransitionDoneForceCostumeStoreToOpen()
    {
        m_parent.ForceStoreToOpenFromOutside(StoreCategory.Costume);
        GameObject.Destroy(this.gameObject);
    }

    void ForceAccStoreToOpen()
    {
        TransitionDoneForceAccStoreToOpen();
    }

    void ForcePowerUpStoreToOpen()
    {
        TransitionDoneForcePowerUpStoreToOpen();
    }

    void TransitionDoneForceAccStoreToOpen()
    {
        m_parent.ForceStoreToOpenFromOutside(StoreCategory.Accessories);
        GameObject.Destroy(this.gameObject);
    }

    void TransitionDoneForcePowerUpStoreToOpen()
    {
        m_parent.ForceStoreToOpenFromOutside(StoreCategory.PowerUps);
        GameObject.Destroy(this.gameObject);
    }

    void ForceUtilityStoreToOpen()
    {
        TransitionDoneForceUtilityStoreToOpen();
    }

    void TransitionDoneForceUtilityStoreToOpen()
    {
        m_parent.ForceStoreToOpenFromOutside(StoreCategory.Utilities);
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Coin purchase after the yes popup. Coins are removed before the item is awarded, state is
    /// saved once both have changed, and then the page is unlocked.
    /// </summary>
    void DoCoinBuyItem()
    {
        ServiceLocator.Get.GetService<InventoryService>().RemoveCoins(DisplayedItem.CoinCost);

        AwardItem();

        ServiceLocator.Get.GetService<InventoryService>().SaveState();

        EnableButtons(true);
    }

    /// <summary>
    /// Returns false only for levelled items at or above MaxLevel; items with a MaxLevel of 0
    /// always pass. For example, Level 4 of 5 passes and Level 5 of 5 fails.
    /// </summary>
    bool CheckLevel()
    {
        if (DisplayedItem.MaxLevel > 0)
        {
            if (DisplayedItem.Level < DisplayedItem.MaxLevel)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Grants the displayed item by category, logs analytics and redraws the panel through
    /// UpdateHUD, so the new level or ownership shows.
    /// </summary>
    void AwardItem()
    {
        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PURCHASE_ITEM);

        switch (DisplayedItem.Category())
        {
            case (StoreCategory.IAP_Coins):
                // Coin packs add m_coinsAdded coins and set the ad manager's premium flag.
                IAPItem iapItem = DisplayedItem as IAPItem;
                ServiceLocator.Get.GetService<InventoryService>().AddCoins(iapItem.m_coinsAdded);
                ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_Coins - " + iapItem.id + "_Purchase");
                achievementService.SpecialPurchaseFlurryEvent(iapItem.id, "Store", true);
                ServiceLocator.Get.GetService<PugAdManager>().isPremiumUser = true;
                break;
            case (StoreCategory.PowerUps):
                PowerUpItem powItem = DisplayedItem as PowerUpItem;
                if (powItem != null)
                {
                    // A stored level below 1 counts as a first purchase, anything else as an
                    // upgrade; for example, level 2 logs newLevel 3 and stores 3.
                    int curLevel = ServiceLocator.Get.GetService<InventoryService>().GetPowerUpUpgradeLevel(powItem.id);
                    if (curLevel < 1)
                    {
                        ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_PetShop - " + powItem.id + "_Purchase");
                        achievementService.SpecialPurchaseFlurryEvent(powItem.id + "_1", "Store", false);
                    }
                    else
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("newLevel", (curLevel + 1).ToString());
                        ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_PetShop - " + powItem.id + "_Upgrade", dict);
                        achievementService.SpecialPurchaseFlurryEvent(powItem.id + "_" + (curLevel + 1), "Store", false);
                    }
                    ++curLevel;
                    ServiceLocator.Get.GetService<InventoryService>().SetPowerUpUpgradeLevel(powItem.id, curLevel);
                    achievementService.PurchasePowerUpItem(powItem.id, curLevel, powItem.MaxLevel);
                }
                break;
            case (StoreCategory.Utilities):
                UtilityItem utilItem = DisplayedItem as UtilityItem;
                if (utilItem != null)
                {
                    ServiceLocator.Get.GetService<InventoryService>().AddUtility(utilItem.id);
                    ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_PetShop - " + utilItem.id + "_Purchase");
                    achievementService.SpecialPurchaseFlurryEvent(utilItem.id, "Store", false);
                }
                break;
            case (StoreCategory.Costume):
                CostumeItem costItem = DisplayedItem as CostumeItem;
                if (costItem != null)
                {
                    // Costumes and accessories are granted only once; an owned one is not marked
                    // or logged again.
                    bool owned = ServiceLocator.Get.GetService<InventoryService>().IsCostumeOwned(costItem.id);

                    if (owned == false)
                    {
                        ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_Costume - " + costItem.id + "_Purchase");
                        achievementService.SpecialPurchaseFlurryEvent(costItem.id, "Store", false);
                        ServiceLocator.Get.GetService<InventoryService>().SetCostumeOwned(costItem.id);
                    }
                }
                break;
            case (StoreCategory.Accessories):
                AccessoryItem accItem = DisplayedItem as AccessoryItem;
                if (accItem != null)
                {
                    bool owned = ServiceLocator.Get.GetService<InventoryService>().IsAccessoryOwned(accItem.id);
                    if (owned == false)
                    {
                        ServiceLocator.Get.GetService<FlurryService>().LogEvent("Store_Acc - " + accItem.id + "_Purchase");
                        achievementService.SpecialPurchaseFlurryEvent(accItem.id, "Store", false);
                        ServiceLocator.Get.GetService<InventoryService>().SetAccessoryOwned(accItem.id);
                    }
                }
                break;
        }
        UpdateHUD();
    }

    /// <summary>
    /// Purchase service callback: success awards the item, a state equal to USER_CANCELLED's counts
    /// as a cancel, and anything else is a failure.
    /// </summary>
    void PurchaseResponse(bool success, RALRENOR.Framework.TransactionResultData results, string error)
    {
        if (success)
        {
            DoPurchaseProductSuccessEvent(results);
        }
        else if (results.State == RALRENOR.Framework.TransactionResultData.USER_CANCELLED.State)
        {
            DoPurchaseProductCancelledEvent();
        }
        else
        {
            DoPurchaseProductFailedEvent();
        }
    }

    /// <summary>
    /// Hides the cover, grants and saves the item and unlocks the page.
    /// </summary>
    void DoPurchaseProductSuccessEvent(RALRENOR.Framework.TransactionResultData results)
    {
        View.blackCover.SetActive(false);
        View.blackCover.GetComponent<Renderer>().enabled = false;

        AwardItem();

        ServiceLocator.Get.GetService<InventoryService>().SaveState();

        EnableButtons(true);
    }

    /// <summary>
    /// If purchases are no longer enabled, the failure popup is shown and the page stays locked
    /// until that popup closes; otherwise the page is unlocked at once.
    /// </summary>
    void DoPurchaseProductFailedEvent()
    {
        View.blackCover.SetActive(false);
        View.blackCover.GetComponent<Renderer>().enabled = false;

        if (!purchaseService.PurchaseEnabled() )
        {
            Debug.Log("[" + Time.time + "] " + GetType() + "::Purchases not enabled()");
            ShowPopupOk("store_purchasefailed_title", "store_purchasefailed_description", DefaultClosePopupCallback);
            EnableButtons(false);
        }
        else
        {
            Debug.Log("[" + Time.time + "] Store got that purchase failed. Not sure why. Renabling store.");
            EnableButtons(true);
        }
    }

    /// <summary>
    /// A cancel only removes the cover and unlocks the page.
    /// </summary>
    void DoPurchaseProductCancelledEvent()
    {
        View.blackCover.SetActive(false);
        View.blackCover.GetComponent<Renderer>().enabled = false;

        EnableButtons(true);
    }

    /// <summary>
    /// The guard flag with a side effect: buy and upgrade are disabled while it is true and enabled
    /// when it is false, whatever the displayed item would allow.
    /// </summary>
    bool buttonClicked
    {
        get
        {
            return m_buttonClicked;
        }
        set
        {
            m_buttonClicked = value;
            View.buyButton.controlIsEnabled = !m_buttonClicked;
            View.upgradeButton.controlIsEnabled = !m_buttonClicked;
        }
    }

    /// <summary>
    /// Raises only the guard, which locks buy and upgrade, then switches to the costume page.
    /// </summary>
    void OpenCostumeStoreClick(IUIObject btn)
    {
        if( buttonClicked )
            return;

        buttonClicked = true;

        ForceCostumeStoreToOpen();
    }

    /// <summary>
    /// Locks every button before switching; the power-up and utility tabs below follow the same
    /// pattern.
    /// </summary>
    void OpenAccessoryStoreClick(IUIObject btn)
    {
        if( m_buttonClicked )
            return;

        EnableButtons(false);

        ForceAccStoreToOpen();
    }

    void OpenPowerUpStoreClick(IUIObject btn)
    {
        if( m_buttonClicked )
            return;

        EnableButtons(false);

        ForcePowerUpStoreToOpen();
    }

    void OpenUtilityStoreClick(IUIObject btn)
    {
        if( m_buttonClicked )
            return;

        EnableButtons(false);

        ForceUtilityStoreToOpen();
    }
}
