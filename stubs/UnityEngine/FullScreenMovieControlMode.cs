// Stand-in for the Unity engine's FullScreenMovieControlMode: how the player may act on a full-screen film.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2
	}
}
