/// <summary>
/// The parts of the social panel: the sign-in, achievements and leaderboard buttons, and the
/// sequencer that moves the panel in and out with the title.
/// </summary>
public class SocialGamingView : MBView
{
	public UIButton3D m_signInButton;
	public UIButton3D m_achievementsButton;
	public UIButton3D m_leaderboardButton;
	public UIAnimatorSequencer m_animSequencer;

	public UIButton3D signInButton
	{
		get { return m_signInButton; }
	}

	public UIButton3D achievementsButton
	{
		get { return m_achievementsButton; }
	}

	public UIButton3D leaderboardButton
	{
		get { return m_leaderboardButton; }
	}

	public UIAnimatorSequencer animSequencer
	{
		get { return m_animSequencer; }
	}
}
