using UnityEngine;

/// <summary>
/// The item catalogue, read from the "Items" resource.
/// </summary>
public class ItemDataService
{
	public PowerUpItem[] powerUpList = new PowerUpItem[0];
	public UtilityItem[] utilitiesList = new UtilityItem[0];
	public CostumeItem[] costumeList = new CostumeItem[0];
	public AccessoryItem[] accessoryList = new AccessoryItem[0];
	public IAPItem[] iapList = new IAPItem[0];

	public ItemDataService()
	{
		JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Items").text, this);
	}
}
