using RALRENOR.Framework;

/// <summary>
/// What the social panel does through the game center: signs the player in, and opens the
/// achievements and the leaderboard for a player who is signed in.
/// </summary>
public class SocialGamingModel : Model
{
	private IGameCenterPlayStoreService gameCenterService
	{
		get { return ServiceLocator.Get.GetService<IGameCenterPlayStoreService>(); }
	}

	/// <summary>
	/// A successful sign-in refreshes the achievements and the single-run distance leaderboard.
	/// </summary>
	public void SignIn()
	{
		if (!gameCenterService.IsAuthenticated)
		{
			gameCenterService.Authenticate((success) =>
			{
				if (success)
				{
					gameCenterService.RefreshAchievementList();
					gameCenterService.RefreshLeaderboardList(new string[]{PugRunLeaderboardIDs.DISTANCE_SINGLE_RUN.Id});
				}
			});
		}
	}

	public void ShowAchievements()
	{
		if (gameCenterService.IsAuthenticated)
		{
			gameCenterService.ShowDefaultAchievementUI();
		}
	}

	public void ShowLeaderboard()
	{
		if (gameCenterService.IsAuthenticated)
		{
			gameCenterService.ShowDefaultLeaderBoardUI();
		}
	}
}
