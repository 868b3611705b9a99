/*
 * Runs a loading screen as a frame-by-frame sequence. Each Update advances a counter and performs
 * one step: unloading fonts, then unused assets, then forcing a garbage collection, then giving
 * several frames to the terrain loader. It then loads the scene whose build index is stored in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour {

	public static string NEXTSCENEID = "LoadNextScene";
	public static string PREVSCENEID = "PrevScene";


	public LPrefabLoader m_littleLoadingImage;
	public SpriteText m_tips;

	private int counter;

	// Use this for initialization
	void Start () {
		// Starting at -3 makes the first Update land on the idle -2 step, so the default branch is
		// first reached on the eleventh Update, when counter is 8.
		counter = -3;
	}
	
	// Update is called once per frame
	void Update () {
		counter++;
		switch(counter)
		{
		case -2:
			break;
		case -1:
			QuameVio.Localization.FontManager.UnLoadAllFonts();
			break;
		case 0:
			Resources.UnloadUnusedAssets();
			break;
		case 1:
			System.GC.Collect();
			break;
		case 2:
			if(TerrainLoader.instance != null)
				TerrainLoader.instance.LoadLevelsImmediately( 1 );
			else
			{
			}
			break;
		case 3:
			if(TerrainLoader.instance != null)
				TerrainLoader.instance.LoadLevelsImmediately( 1 );
			else
			{
			}
			break;
		case 4:
			// Hides the spinner and tips only when the target index is 1 (also the default if
			// unset), no daily gift is available, and the stored previous scene is 0, 2 or 5; a
			// missing previous id falls back to the current level.
			if(PlayerPrefs.GetInt(NEXTSCENEID,1)==1 && !DailyGiveService.dailyGiveAvailable)
			{
				if(PlayerPrefs.GetInt(PREVSCENEID, Application.loadedLevel)==2 || PlayerPrefs.GetInt(PREVSCENEID, Application.loadedLevel)==5)
				{
					if(m_littleLoadingImage!=null)
						m_littleLoadingImage.Hide(true);
					if(m_tips!=null)
						m_tips.Hide(true);
				}
				else if(PlayerPrefs.GetInt(PREVSCENEID, Application.loadedLevel)==0)
				{
					if(m_littleLoadingImage!=null)
						m_littleLoadingImage.Hide(true);
					if(m_tips!=null)
						m_tips.Hide(true);
				}
			}
			break;
		case 5:
			if(TerrainLoader.instance != null)
				TerrainLoader.instance.LoadLevelsImmediately( 1 );
			else
			{
			}
			break;
		case 6:
			if(TerrainLoader.instance != null)
				TerrainLoader.instance.LoadLevelsImmediately( 1 );
			else
			{
			}
			break;
		case 7:
			if(TerrainLoader.instance != null)
				TerrainLoader.instance.LoadLevelsImmediately( 1 );
			else
			{
			}
			break;
		default:
			int nextScene = PlayerPrefs.GetInt(NEXTSCENEID,1);
			SceneManager.LoadScene(nextScene);
			break;
		}
	}
}
