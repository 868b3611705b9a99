using System;

/// <summary>
/// What a matched pair of one card picture pays: coins, and in the premium round more coins and
/// utilities.
/// </summary>
[Serializable]
public class DailyGiveReward
{
	public DailyGiveCardEnum cardType;
	public int coinReward;
	public int premiumCoinReward;
	public string[] premiumUtilityTypes;
}
