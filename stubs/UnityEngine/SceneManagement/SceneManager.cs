// Stand-in for the Unity engine's SceneManager: loads a scene of src/Scenes.json at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static int s_current = -1;

		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.PendingScene = sceneBuildIndex;
		}
	}
}
