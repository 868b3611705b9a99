// Stand-in for the Google Play Games plugin for Unity's PlayGamesClientConfiguration: the settings the
// platform is started with, made by its Builder. The game asks for none, so it holds none.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
