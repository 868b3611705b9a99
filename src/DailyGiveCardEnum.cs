/// <summary>
/// The pictures on the daily giveaway's cards; each picture has its own reward.
/// </summary>
public enum DailyGiveCardEnum
{
	Pug,
	Boy,
	Cat,
	Magnet
}
