/// <summary>
/// The social panel on the title and results screens: its buttons sign in and open the
/// achievements and the leaderboard. On the title it moves in and out with the title, and its
/// buttons work only while it is in.
/// </summary>
public class SocialGamingPresenter : MBGenericViewComponentPresenter<SocialGamingModel, SocialGamingView>
{
	private bool m_bound;

	public override void Bind()
	{
		View.signInButton.SetValueChangedDelegate(OnSignInClicked);
		View.achievementsButton.SetValueChangedDelegate(OnAchievementsClicked);
		View.leaderboardButton.SetValueChangedDelegate(OnLeaderboardClicked);
		m_bound = true;
	}

	public override void Unbind()
	{
		if (m_bound)
		{
			View.signInButton.SetValueChangedDelegate(null);
			View.achievementsButton.SetValueChangedDelegate(null);
			View.leaderboardButton.SetValueChangedDelegate(null);
			m_bound = false;
		}
	}

	public void TitleTransitionIn()
	{
		SetButtonsEnabled(true);
		View.animSequencer.TransitionIn();
	}

	public void TitleTransitionOut()
	{
		SetButtonsEnabled(false);
		View.animSequencer.TransitionOut();
	}

	void SetButtonsEnabled(bool enabled)
	{
		View.signInButton.controlIsEnabled = enabled;
		View.achievementsButton.controlIsEnabled = enabled;
		View.leaderboardButton.controlIsEnabled = enabled;
	}

	void OnSignInClicked(IUIObject btn)
	{
		Model.SignIn();
	}

	void OnAchievementsClicked(IUIObject btn)
	{
		Model.ShowAchievements();
	}

	void OnLeaderboardClicked(IUIObject btn)
	{
		Model.ShowLeaderboard();
	}
}
