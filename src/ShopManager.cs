/// <summary>
/// The shop screen, opened from the title and the results screen. It comes in with only what the
/// title calls; the shop's own work comes with the shop.
/// </summary>
public class ShopManager : Manager
{
}
