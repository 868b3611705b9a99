namespace RALRENOR.Framework
{
	/// <summary>
	/// A product as the store describes it: Price is the plain amount ("0.00" when the store has
	/// none), FormattedPrice the text to show.
	/// </summary>
	public class ProductData
	{
		public string Price { get; private set; }
		public string FormattedPrice { get; private set; }

		public ProductData(string price, string formattedPrice)
		{
			Price = price;
			FormattedPrice = formattedPrice;
		}
	}
}
