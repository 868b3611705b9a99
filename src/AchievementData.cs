using System;

/// <summary>
/// Lifetime totals that the achievements count, kept in the save.
/// </summary>
[Serializable]
public class AchievementData
{
	public int totalDistance;
	public int totalCoins;
	public int totalPencils;
	public int totalPlays;
	public int totalJumps;
	public int totalSlides;
	public int totalComboDives;
	public int totalCratesBroken;
	public int totalBoostDistance;
	public int totalBushesShakenOff;
	public int totalTiresRidden;
	public int totalBenchesRanInto;
	public int totalBoyPowerupsUsed;
	public int totalCatsFought;
}
