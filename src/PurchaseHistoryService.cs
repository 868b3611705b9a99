/// <summary>
/// Service for the player's past purchases; the loader registers it, and nothing asks it anything yet.
/// </summary>
public class PurchaseHistoryService
{
}
