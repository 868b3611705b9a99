// Stand-in for the Unity engine's Handheld: a full-screen film is logged, not shown, and the call returns at
// once, as if the film had ended.
namespace UnityEngine
{
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld: plays the film " + path + " full screen (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}
