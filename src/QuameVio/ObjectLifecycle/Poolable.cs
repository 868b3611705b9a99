namespace QuameVio.ObjectLifecycle
{
	/// <summary>
	/// An object that is handed out by a pool and handed back, not destroyed: Delete runs
	/// deletionDelegate, which the pool (and whoever else tracks the object) sets.
	/// </summary>
	public interface Poolable
	{
		System.Action deletionDelegate { get; set; }

		void Delete();
	}
}
