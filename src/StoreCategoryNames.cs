/// <summary>
/// Text ids of the shop's category titles.
/// </summary>
public static class StoreCategoryNames
{
	public const string PowerUp_Shop_Name = "store_treats";
	public const string Utility_Shop_Name = "store_bites";
	public const string Costume_Shop_Name = "store_costumes";
	public const string Accessory_Shop_Name = "store_accs";
	public const string IAPCoins_Shop_Name = "store_coins";
}
