namespace QuameVio.Test
{
	/// <summary>
	/// The outcome a play-mode test coroutine sets before it ends.
	/// </summary>
	public class AsyncTestResult
	{
		public bool success { get; set; }
	}
}
