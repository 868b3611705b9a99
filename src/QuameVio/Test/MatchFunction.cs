namespace QuameVio.Test
{
	/// <summary>
	/// Compares two values of a play-mode test; reports the error itself and returns false when they
	/// differ.
	/// </summary>
	public delegate bool MatchFunction<T>(T one, T two, string error);
}
