using UnityEngine;

/// <summary>
/// A row of the shop's item list: a category's header (array index -1, with its title) or the
/// item at that index of its category's list in the inventory, with its icon and a mark while it
/// is new.
/// </summary>
public class ShopItemScrollListItem : UIListButton
{
	public int m_arrayIndex;
	public StoreCategory m_itemCategory;
	public Renderer m_icon;
	public LSpriteText m_headerText;
	public SpriteText m_newText;

	public void Init(int arrayIndex, Texture2D icon, StoreCategory category)
	{
		Init(arrayIndex, icon, category, string.Empty);
	}

	public void Init(int arrayIndex, Texture2D icon, StoreCategory category, string headerTextId)
	{
		m_arrayIndex = arrayIndex;
		m_itemCategory = category;

		m_icon.enabled = icon != null;
		m_icon.material.mainTexture = icon;
		if (headerTextId != string.Empty)
		{
			m_headerText.ChangeLocalizedText(headerTextId);
			gameObject.name = "ShopHeader_" + headerTextId;
		}
		else
		{
			m_headerText.Hide(true);
			gameObject.name = "ShopItem_" + Item.id;
		}
		UpdateNewText();
	}

	/// <summary>
	/// The item of this row; null for a header.
	/// </summary>
	InventoryItemBase Item
	{
		get
		{
			if (m_arrayIndex < 0)
			{
				return null;
			}
			InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
			switch (m_itemCategory)
			{
				case StoreCategory.PowerUps:
					return inventory.PowerUpList[m_arrayIndex];
				case StoreCategory.Utilities:
					return inventory.UtilitiesList[m_arrayIndex];
				case StoreCategory.Costume:
					return inventory.CostumeList[m_arrayIndex];
				case StoreCategory.Accessories:
					return inventory.AccessoryList[m_arrayIndex];
				case StoreCategory.IAP_Coins:
					return inventory.IAPList[m_arrayIndex];
			}
			return null;
		}
	}

	public void UpdateNewText()
	{
		m_newText.Hide(Item == null || !Item.isNew);
	}

	/// <summary>
	/// The row of the item being shown is not tappable.
	/// </summary>
	public void EnableButton(bool enable)
	{
		controlIsEnabled = enable;
	}
}
