using System;

namespace RALRENOR.Framework{
	/// <summary>
	/// Call InitService and wait for its callback before using the other members. Product lookups
	/// use the ids passed to InitService.
	/// </summary>
	public interface IPurchaseService
	{
		/// <summary>
		/// Listeners should grant items from this event as well as from the PurchaseProduct
		/// callback, since delayed transactions can arrive later.
		/// </summary>
		event Action<TransactionResultData> restoreLostPurchaseEvent;

		/* this method should be called is called on program startup
		 * it populates the internal store with filed in Android and iOS
		 * product ids
		 * the Unity client does the following 
		 * a) initalises an Unity Purchasing State machine to populate 
		 *    items from the respective stores
		 * b) calls a callback that indicate
		 *    either success or failure
		 * */
		void InitService(string[] ProductIds, string androidAppKey, bool enableDebugLogging, Action<bool> callback);

		/*method is called post initialisation to show if purchases are enablled for the player
		 * this respects the Apple respect Parental Controls for in-app-purchase requirement.
		 * */
		bool PurchaseEnabled();

		/* check if we got Product descrption data from the service */
		bool HasProductDataFor(string itemId);

		/* gets the  displayable prices for an item*/
		string GetProductPrice(string itemId);

		/* retreives product information
		 * returns null if nothing is found
		 * */
		ProductData GetProductData(string itemId);

		/*method to trigger a purchase 
		 * Does the following:
		 * a) maps the productId to the store specific Id
		 * b) Initiaites a purchase
		 * c) returns a TransactionResultData and a bool (true/ false) for success of failure
		 * Note: some purchases of non-consumable items may come back later as a 
		 * delayed transaction (example in asking Parent and the transaction gets approved)
		 * This should be handled by the Calling class transparently if the items are not common
		 * */
		void PurchaseProduct(string ProductId, Action<bool,TransactionResultData, string> callback);
	}
}
