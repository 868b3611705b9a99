/// <summary>
/// The shop's categories.
/// </summary>
public enum StoreCategory
{
	Costume,
	PowerUps,
	Utilities,
	Accessories,
	PetShop,
	IAP_Coins
}
