/*
 * Runs an in-game coin store popup. Init shows the coin balance and revive cost, swaps in icon
 * textures loaded from Resources, and builds one scroll row per IAP item marked as in store. A row
 * click locks m_isPurchasing, checks that purchasing is enabled and the network is reachable,
 * shows the black cover, and starts the purchase with PurchaseResponse as callback.
 * PurchaseResponse routes to success, cancel or failure handlers, and each handler unlocks and
 * hides the cover. On success the coins are granted and saved; the popup closes through the
 * purchase callback once the balance covers a revive, otherwise it stays open. SetData supplies
 * the close and purchase callbacks, and OnDestroy restores the icons and unsubscribes from the
 * back button.
 */
using UnityEngine;
using QuameVio.Localization;

public class PopUpMarketManager : Manager
{
	public UIScrollList m_scrollList;
	public GameObject m_scrollListPrefab;
	public SpriteText m_myCoins;
	public SpriteText m_reviveCost;
	public UIButton3D m_closeButton;
	/// <summary>
	/// Set by SetData. Both callbacks may be null, and each is null-checked before it is invoked.
	/// </summary>
	public System.Action m_closeCallback;
	public System.Action m_purchaseCallback;

	public GameObject m_blackCover;
	public GameObject m_popupOkForGamePrefab;
	public Renderer m_reviveIcon;
	public Renderer m_coinIcon;

	/// <summary>
	/// An index into the full IAPList, not a row position, read back from the clicked row.
	/// </summary>
	int m_indexWeAreBuying;
	bool m_isPurchasing;
	bool m_popupOnProductDataFail;

	Texture m_defaultTexture;
	Texture m_reviveTexture;
	Texture m_coinTexture;

	/// <summary>
	/// Used only to pick the font for the coin and revive-cost labels.
	/// </summary>
	static string COIN_TEXT_ID = "game_outofrevives_you_have";

	/// <summary>
	/// Resolves the service again on every access.
	/// </summary>
	RALRENOR.Framework.IPurchaseService purchaseService
	{
		get
		{
			return ServiceLocator.Get.GetService<RALRENOR.Framework.IPurchaseService>();
		}
	}


	public override void Init( HierarchyFrameUpdate parentMaster )
	{
		m_popupOnProductDataFail = false;
		m_isPurchasing = false;

		gameObject.SetActive(true);
		transform.parent = GuiAnchors.instance.center;
		transform.localPosition = new Vector3( 0,0, -50 );

		// The cover is hidden by both deactivating it and disabling its renderer. Every purchase
		// outcome repeats the same pair.
		m_blackCover.SetActive( false );
		m_blackCover.GetComponent<Renderer>().enabled = false;

		m_myCoins.SetFont( FontManager.GetFontTextAsset(LabelManager.GetFontID(COIN_TEXT_ID)), FontManager.GetFontMaterial(LabelManager.GetFontID(COIN_TEXT_ID)) );
		// "N0" formats with group separators and no decimals, for example 12345 becomes "12,345"
		// under a comma-grouping culture.
		m_myCoins.Text = ServiceLocator.Get.GetService<InventoryService>().coins.ToString("N0");

		m_reviveCost.SetFont( FontManager.GetFontTextAsset(LabelManager.GetFontID(COIN_TEXT_ID)), FontManager.GetFontMaterial(LabelManager.GetFontID(COIN_TEXT_ID)) );
		m_reviveCost.Text = ServiceLocator.Get.GetService<InventoryService>().GetUtilityDataByType("Revive").CoinCost.ToString("N0");

		// Captured before any swap. OnDestroy restores this texture to both icons.
		m_defaultTexture = m_reviveIcon.material.mainTexture;

		// If the load fails or is not a Texture, the cast yields null and the icon keeps its
		// prefab texture.
		m_reviveTexture = Resources.Load(ServiceLocator.Get.GetService<InventoryService>().GetUtilityDataByType("Revive").StoreIconPath) as Texture;
		if (m_reviveTexture != null)
		{
			m_reviveIcon.material.mainTexture = m_reviveTexture;
		}

		m_coinTexture = Resources.Load(ServiceLocator.Get.GetService<InventoryService>().GetIAPDataByType("IAP_Coins_2").StoreIconPath) as Texture;
		if (m_coinTexture != null)
		{
			m_coinIcon.material.mainTexture = m_coinTexture;
		}

		m_scrollList.ClearList( true );
		// Starts at -1 and increments before the in-store check, so each row keeps its IAPList
		// position. If items 0 and 2 are in store and 1 is not, the rows get indexes 0 and 2.
		int i = -1;
		foreach (IAPItem shopItem in ServiceLocator.Get.GetService<InventoryService>().IAPList)
		{
			i++;
			if(!shopItem.m_inStore)
				continue;

			GameObject newItem = Instantiate(m_scrollListPrefab) as GameObject;
			PopUpMarketScrollListItem popUpMarketScrollListItem = newItem.GetComponent<PopUpMarketScrollListItem>();
			string priceText = string.Empty;
			priceText = purchaseService.GetProductData(shopItem.m_amazonAppStoreSKU).FormattedPrice;
			// An empty price from the purchase service shows as "...".
			if (string.IsNullOrEmpty(priceText))
			{
				priceText = "...";
			}

			popUpMarketScrollListItem.Init( i, shopItem.m_coinsAdded.ToString(), priceText );
			popUpMarketScrollListItem.SetValueChangedDelegate( OnPurchaseClick );
			m_scrollList.AddItem(popUpMarketScrollListItem);
		}

		m_closeButton.SetValueChangedDelegate(OnCloseButtonClick);
		// Removed again in OnDestroy.
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackClicked;
	}

	public void SetData( System.Action closeCallback, System.Action purchaseCallback )
	{
		m_closeCallback = closeCallback;
		m_purchaseCallback = purchaseCallback;
	}

	void OnBackClicked(int numListeners)
	{
		// Back always closes, whatever the listener count.
		OnCloseButtonClick(null);
	}

	void OnCloseButtonClick( IUIObject btn ) 
	{
		// The close callback runs before the popup is destroyed.
		if( m_closeCallback != null )
		{
			m_closeCallback();
		}
		Destroy(gameObject);
	}

	void OnPurchaseDoneClose()
	{
		if( m_purchaseCallback != null )
		{
			m_purchaseCallback();
		}
		Destroy(gameObject);
	}

	void OnPurchaseClick( IUIObject btn )
	{
		// The lock blocks a second purchase while one is in progress. It is cleared by the outcome
		// handlers or by the ok popup's DefaultClosePopupCallback.
		if( !m_isPurchasing )
		{
			m_isPurchasing = true;
			PopUpMarketScrollListItem newBut = btn as PopUpMarketScrollListItem;
			if( btn != null )
			{
				m_indexWeAreBuying = newBut.m_arrayIndex;

				StartPurchase();
			}
		}
	}

	void StartPurchase()
	{
		// Both pre-checks show the same failure popup, whose callback releases the lock.
		if( purchaseService.PurchaseEnabled() )
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				m_blackCover.SetActive( true );
				m_blackCover.GetComponent<Renderer>().enabled = true;
				m_popupOnProductDataFail = false;
				// The SKU is looked up through the stored IAPList index.
				purchaseService.PurchaseProduct( ServiceLocator.Get.GetService<InventoryService>().IAPList[m_indexWeAreBuying].m_amazonAppStoreSKU, PurchaseResponse );
			}
			else
			{
				ShowPopupOk( "store_purchasefailed_title", "store_purchasefailed_description", DefaultClosePopupCallback );
			}
		}
		else
		{
			ShowPopupOk( "store_purchasefailed_title", "store_purchasefailed_description", DefaultClosePopupCallback );
		}
	}

	void PurchaseResponse( bool success, RALRENOR.Framework.TransactionResultData results, string error )
	{
		if( success )
		{
			DoPurchaseProductSuccessEvent(results);
		}
		else
		{
			// A cancel is told apart from other failures by comparing the result's State with
			// USER_CANCELLED's.
			if(results.State == RALRENOR.Framework.TransactionResultData.USER_CANCELLED.State)
			{
				DoPurchaseProductCancelledEvent();
			}
			else
			{
				DoPurchaseProductFailedEvent();
			}
		}
	}

	void PurchaseSuccess()
	{
		ServiceLocator.Get.GetService<AudioService>().PlaySound (AudioSingletonEnum.PURCHASE_ITEM);
		ServiceLocator.Get.GetService<FlurryService>().LogEvent("In_Game_Store_Coins - "+ ServiceLocator.Get.GetService<InventoryService>().IAPList[m_indexWeAreBuying].id +"_Purchase");
		ServiceLocator.Get.GetService<PugRunAchievementService>().SpecialPurchaseFlurryEvent(ServiceLocator.Get.GetService<InventoryService>().IAPList[m_indexWeAreBuying].id, "InGame", true);
		ServiceLocator.Get.GetService<InventoryService>().AddCoins( ServiceLocator.Get.GetService<InventoryService>().IAPList[m_indexWeAreBuying].m_coinsAdded);
		ServiceLocator.Get.GetService<InventoryService>().SaveState();

		// After adding coins, the popup closes if the balance covers a revive. With a cost of 500
		// and a balance of 300, it stays open showing 300.
		int reviveCost = ServiceLocator.Get.GetService<InventoryService>().GetUtilityDataByType("Revive").CoinCost;
		if( ServiceLocator.Get.GetService<InventoryService>().coins >= reviveCost )
		{
			OnPurchaseDoneClose();
		}
		else
		{
			m_myCoins.Text = ServiceLocator.Get.GetService<InventoryService>().coins.ToString("N0");
		}
	}

	void ShowPopupOk( string header, string body, System.Action okCallback )
	{
		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.TOGGLE_BUTTON_OFF); 

		GameObject popup = Instantiate(m_popupOkForGamePrefab);
		popup.transform.parent = GuiAnchors.instance.center;
		// The ok popup is placed at the anchor center, z 0, and is given this manager in Init.
		popup.transform.localPosition = Vector3.zero;
		PopUpPanelOkInGameManager panel = popup.GetComponent<PopUpPanelOkInGameManager>();
		if( panel != null )
		{
			panel.Init( this );
			panel.SetData( header, body, okCallback, DefaultClosePopupCallback );
		}
	}

	void OnDestroy()
	{
		m_closeButton.SetValueChangedDelegate(null);
		// Both icons get the revive icon's original texture back before the loaded textures are
		// unloaded.
		m_reviveIcon.material.mainTexture = m_defaultTexture;
		m_coinIcon.material.mainTexture = m_defaultTexture;
		if( m_reviveTexture != null )
		{
			Resources.UnloadAsset(m_reviveTexture);
			m_reviveTexture = null;
		}
		if( m_coinTexture != null )
		{
			Resources.UnloadAsset(m_coinTexture);
			m_coinTexture = null;
		}

		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackClicked;
	}

	void DoPurchaseProductSuccessEvent(RALRENOR.Framework.TransactionResultData results)
	{
		m_isPurchasing = false;
		m_blackCover.SetActive( false );
		m_blackCover.GetComponent<Renderer>().enabled = false;
		PurchaseSuccess();
	}

	void DoPurchaseProductFailedEvent()
	{
		m_isPurchasing = false;
		m_blackCover.SetActive( false );
		m_blackCover.GetComponent<Renderer>().enabled = false;

		// If purchases are not enabled, pop up an ok popup here.
		if( !purchaseService.PurchaseEnabled() )
		{
			Debug.Log("[" + Time.time + "] " + GetType() + "::Purchases not enabled()");
			ShowPopupOk( "store_purchasefailed_title", "store_purchasefailed_description", DefaultClosePopupCallback );
		}
	}

	void DoPurchaseProductCancelledEvent()
	{
		m_isPurchasing = false;
		m_blackCover.SetActive( false );
		m_blackCover.GetComponent<Renderer>().enabled = false;
	}

	void OnBackButtonPressed(int numListeners)
	{
		if (numListeners > 1)
		{
			OnCloseButtonClick(null);
		}
	}
	
	/// <summary>
	/// This is needed to reset the machine state if the user hits escape on no internet or purchases enabled.
	/// </summary>
	void DefaultClosePopupCallback()
	{
		m_isPurchasing = false;
	}
}
