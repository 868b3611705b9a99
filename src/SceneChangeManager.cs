using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scene, through the loading scene or directly. When the title is asked for while the
/// day's giveaway is available, the giveaway comes first.
/// </summary>
public static class SceneChangeManager
{
	const int LOADING_SCENE = 4;
	const int DAILY_GIVE_SCENE = 6;

	/// <summary>
	/// Stores the next and the current scene for the loading scene, which then loads the next.
	/// </summary>
	public static void ChangeScene(SceneEnum scene, bool unloadUnusedAssets)
	{
		PlayerPrefs.SetInt(LoadNextScene.NEXTSCENEID, Destination((int)scene));
		PlayerPrefs.SetInt(LoadNextScene.PREVSCENEID, Application.loadedLevel);
		Load(LOADING_SCENE, unloadUnusedAssets);
	}

	public static void ChangeSceneNoLoading(SceneEnum scene, bool unloadUnusedAssets)
	{
		ChangeSceneNoLoading((int)scene, unloadUnusedAssets);
	}

	public static void ChangeSceneNoLoading(int scene, bool unloadUnusedAssets)
	{
		PlayerPrefs.SetInt(LoadNextScene.PREVSCENEID, Application.loadedLevel);
		Load(Destination(scene), unloadUnusedAssets);
	}

	static int Destination(int scene)
	{
		if (scene == (int)SceneEnum.TITLE && DailyGiveService.dailyGiveAvailable)
		{
			DailyGiveService.dailyGiveAvailable = false;
			return DAILY_GIVE_SCENE;
		}
		return scene;
	}

	static void Load(int scene, bool unloadUnusedAssets)
	{
		if (unloadUnusedAssets)
		{
			Resources.UnloadUnusedAssets();
		}
		SceneManager.LoadScene(scene);
	}
}
