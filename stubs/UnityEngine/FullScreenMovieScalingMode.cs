// Stand-in for the Unity engine's FullScreenMovieScalingMode: how a full-screen film fits the screen.
namespace UnityEngine
{
	public enum FullScreenMovieScalingMode
	{
		Fill = 3
	}
}
