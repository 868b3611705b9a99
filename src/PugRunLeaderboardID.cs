/// <summary>
/// A leaderboard's id on the game-centre service.
/// </summary>
public class PugRunLeaderboardID
{
	public string Id { get; private set; }

	public PugRunLeaderboardID(string id)
	{
		Id = id;
	}
}
