/// <summary>
/// One achievement: its id in the game center, the count that earns it, and whether progress
/// toward it is reported before then.
/// </summary>
public class PugRunAchievementID
{
	public string Id { get; private set; }
	public int Goal { get; private set; }
	public bool ShowProgressBar { get; private set; }

	public PugRunAchievementID(string id, int goal, bool showProgressBar)
	{
		Id = id;
		Goal = goal;
		ShowProgressBar = showProgressBar;
	}
}
