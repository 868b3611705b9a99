using System.Collections.Generic;

/// <summary>
/// The power-up types, which are also the buddies' type names and the power-up item ids.
/// </summary>
public static class PowerUpItemType
{
	public static IEnumerable<string> GetAllTypesList()
	{
		return new string[] { "Boy", "CoinBag", "Eraser", "FloatBalloon", "Magnet" };
	}
}
