namespace QuameVio.UI
{
	/// <summary>
	/// A piece of text on screen, as views hand it to their presenters.
	/// </summary>
	public interface UIText
	{
		string text { get; set; }
	}
}
