/// <summary>
/// Values shared across the game.
/// </summary>
public static class Globals
{
	/// <summary>
	/// The physics layer of the ground tiles.
	/// </summary>
	public const int GROUNDLAYER = 9;
}
