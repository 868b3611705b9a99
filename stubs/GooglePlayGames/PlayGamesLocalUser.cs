// Stand-in for the Google Play Games plugin for Unity's PlayGamesLocalUser: the one player on this
// device, signed in by PlayGamesPlatform.Authenticate.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public string id
		{
			get { return "LocalPlayer"; }
		}
	}
}
