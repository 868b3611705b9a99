// Stand-in for the Unity engine's Application: the data folder the host set, the loaded scene, quitting.
namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = ".";

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static int loadedLevel
		{
			get { return SceneManagement.SceneManager.s_current; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}
}
