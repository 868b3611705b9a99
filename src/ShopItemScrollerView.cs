using UnityEngine;

/// <summary>
/// The parts of a shop category screen: the tabs, the item list with its arrows, the shown item's
/// details with its buy and upgrade (wear) buttons, the coin counter and the popups it opens.
/// </summary>
public class ShopItemScrollerView : MBView
{
	public UIButton3D backButton;
	public UIButton3D buyButton;
	public UIButton3D upgradeButton;
	public UIButton3D upArrow;
	public UIButton3D downArrow;
	public UIButton3D clickEaterTop;
	public UIButton3D clickEaterBottom;
	public UIButton3D costumeSwapButton;
	public UIButton3D utilityStoreButton;
	public UIButton3D powerUpStoreButton;
	public UIButton3D accessoryStoreButton;
	public UIButton3D coinButton;

	public GameObject blackCover;
	public GameObject buyButtonGameObj;
	public GameObject upgradeButtonGameObj;
	public GameObject itemLevelGameObj;
	public GameObject coinButtonMasterObj;
	public GameObject costumesNewIcon;
	public GameObject powerUpsNewIcon;
	public GameObject utilitiesNewIcon;
	public GameObject accessoriesNewIcon;
	public GameObject IAPBkg;
	public GameObject accBkg;
	public GameObject costumeBkg;
	public GameObject powerUpBkg;
	public GameObject utilitiesBkg;
	public GameObject popupOkPrefab;
	public GameObject popupYesNoPrefab;
	public GameObject popupYesNoIconPrefab;

	public SpriteText shopName;
	public SpriteText description;
	public SpriteText itemName;
	public SpriteText priceText;
	public SpriteText quantityText;
	public SpriteText costumesNewText;
	public SpriteText powerUpsNewText;
	public SpriteText utilitiesNewText;
	public SpriteText accessoriesNewText;

	public Renderer lockIcon;
	public Renderer hangerIcon;
	public Renderer checkIcon;
	public Renderer coinIcon;
	public Renderer itemIcon;
	public Renderer itemLevel;
	public Renderer scrollListUpArrow;
	public Renderer scrollListDownArrow;

	public UIScrollList scrollList;
	public ShopItemScrollListItem scrollPrefab;
	public UIAnimatorSequencer shopItemAnimSeq;
	public ShopCoinPresenter coinPresenter;

	public Vector3 costumePriceOffset;
	public Vector3 coinIconOffset;
	/// <summary>
	/// How far the level bar's texture moves for each level.
	/// </summary>
	public float textureOffsetMultiplier;
}
