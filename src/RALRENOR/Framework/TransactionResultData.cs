namespace RALRENOR.Framework
{
	/// <summary>
	/// The outcome of a purchase; callers compare State with USER_CANCELLED's to tell a cancelled
	/// purchase from a failed one.
	/// </summary>
	public class TransactionResultData
	{
		public static readonly TransactionResultData USER_CANCELLED = new TransactionResultData("UserCancelled");

		public string State { get; private set; }

		public TransactionResultData(string state)
		{
			State = state;
		}
	}
}
