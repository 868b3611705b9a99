/// <summary>
/// Which popup of the daily giveaway a popup prefab is; reported when it closes.
/// </summary>
public enum DailyGivePopupEnum
{
	Tutorial,
	Tutorial2,
	FlipAnotherCard,
	ComeBackEveryDay,
	WelcomeBack,
	Quit,
	Tally
}
