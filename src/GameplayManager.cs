using UnityEngine;

/// <summary>
/// The scene root of a run. It starts the pug, the camera, the terrain, the background and the
/// run's HUD, and steps them each frame: the pug is first drawn in, then runs. It keeps the run's
/// distance (the pug's furthest progress to the right, plus what boosts add) and coins, and ends
/// the run: the pug stops, a revive may let it go on, else the run's results are kept and the
/// results screen follows. The back key pauses it under the pause menu.
/// </summary>
public class GameplayManager : MonoBehaviour, HierarchyFrameUpdate
{
	/// <summary>
	/// World units to a meter of distance.
	/// </summary>
	const float UNITSPERMETER = 64f;
	const int RESULTSSCENE = 5;
	const int RUNSCENE = 2;
	const string REVIVE = "Revive";
	/// <summary>
	/// The boosts are sold in packs of three; using one takes one of its kind.
	/// </summary>
	const string BOOST = "Boost3";

	public static GameplayManager instance { get; private set; }

	public event System.Action GamePauseEvent;
	public event System.Action GameResumeEvent;
	public event System.Action CoinCollectedEvent;
	public event System.Action DistanceTraveledEvent;
	/// <summary>
	/// A hoop was touched, at this screen position.
	/// </summary>
	public event System.Action<Vector3> HoopTouchedEvent;
	/// <summary>
	/// A run that was over goes on.
	/// </summary>
	public event System.Action CancelGameOverEvent;

	public Pug pug;
	public PugCamera pugCamera;
	public TerrainManager terrainManager;
	public ScrollManager scrollManager;
	public BoostGUI boostGUI;
	public CoinGUI coinGUI;
	public DistanceGUI distanceGUI;
	public DistanceMarkerGUI distanceMarkerGUI;
	public BaddieManager baddieManager;
	public TheVoid theVoid;
	public AudioClip m_gameMusic;
	public PauseManager m_pauseManagerPrefab;
	public PopUpMarketManager m_popUpMarketPrefab;
	public BuddyManager buddyManager;
	public BuddyGUI buddyGUI;

	float m_distanceThisRun;
	float m_furthestPugX;
	bool m_openingPlayed;
	bool m_gameOver;
	bool m_exited;

	public bool isPaused { get; private set; }

	public int distanceThisRun
	{
		get { return (int)m_distanceThisRun; }
	}

	public int coinsThisRun { get; private set; }

	PugRunAchievementService achievementService
	{
		get { return ServiceLocator.Get.GetService<PugRunAchievementService>(); }
	}

	/// <summary>
	/// A run opened without the boot scene starts the app first.
	/// </summary>
	void Awake()
	{
		instance = this;
		if (!AppStartup.APP_STARTED)
		{
			AppStartup.Init();
		}
	}

	void Start()
	{
		Init(null);
	}

	/// <summary>
	/// The camera comes first: the terrain is laid out around its view.
	/// </summary>
	public void Init(HierarchyFrameUpdate parent)
	{
		m_distanceThisRun = 0f;
		coinsThisRun = 0;
		m_openingPlayed = false;
		m_gameOver = false;
		isPaused = false;
		achievementService.LevelStart();

		// The camera starts (on its first use) centred on the pug.
		pugCamera.pugToFollow = pug;
		pugCamera.followTargetEnabled = true;
		PugCamera.instance.FrameUpdate();

		pug.Init(this);
		m_furthestPugX = pug.transform.position.x;
		baddieManager.Init(pug);
		buddyManager.Init(pug, baddieManager);
		terrainManager.BaddieLoadedEvent += baddieManager.SpawnBaddie;
		terrainManager.Init(this);
		scrollManager.Init();
		theVoid.Init(pug);

		boostGUI.Init(pug);
		coinGUI.Init();
		distanceGUI.Init();
		distanceMarkerGUI.Init();
		buddyGUI.Init(buddyManager);

		ServiceLocator.Get.GetService<MusicService>().PlayMusic(m_gameMusic);
		ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent += OnBackButtonPressed;
	}

	void OnDestroy()
	{
		if (ServiceLocator.Get != null)
		{
			ServiceLocator.Get.GetService<BackButtonService>().BackButtonPressedEvent -= OnBackButtonPressed;
		}
	}

	/// <summary>
	/// The back key during a run pauses it under the pause menu.
	/// </summary>
	void OnBackButtonPressed(int numListeners)
	{
		if (isPaused || m_gameOver)
		{
			return;
		}
		Pause(true, true);
		PauseManager pauseManager = Instantiate(m_pauseManagerPrefab);
		pauseManager.Init(this);
	}

	/// <summary>
	/// Stops or goes on with the run and game time (and, with pauseAudio, its music and sounds),
	/// and tells the parts that pause with it. The menus' buttons wait in real time.
	/// </summary>
	public void Pause(bool pause, bool pauseAudio)
	{
		isPaused = pause;
		Time.timeScale = pause ? 0f : 1f;
		if (pauseAudio)
		{
			ServiceLocator.Get.GetService<MusicService>().Pause(pause);
			if (pause)
			{
				QuameVio.Audio.AudioManager.PauseAudio(new QuameVio.Audio.AudioChannel[0]);
			}
			else
			{
				QuameVio.Audio.AudioManager.UnpauseAudio();
			}
		}

		System.Action handler = pause ? GamePauseEvent : GameResumeEvent;
		if (handler != null)
		{
			handler();
		}
	}

	/// <summary>
	/// A new run in place of this one.
	/// </summary>
	public void Restart()
	{
		Exit();
		SceneChangeManager.ChangeSceneNoLoading(RUNSCENE, true);
	}

	void Update()
	{
		if (isPaused || m_exited)
		{
			return;
		}
		FrameUpdate();
	}

	public void FrameUpdate()
	{
		if (!m_openingPlayed)
		{
			m_openingPlayed = !pug.PlayingOpeningAnimation();
			if (m_openingPlayed)
			{
				UseHeldBoost();
			}
		}
		else
		{
			pug.FrameUpdate();
			if (pug.transform.position.x > m_furthestPugX)
			{
				AddDistanceTraveled(pug.transform.position.x - m_furthestPugX);
				m_furthestPugX = pug.transform.position.x;
			}
		}

		PugCamera.instance.FrameUpdate();
		terrainManager.FrameUpdate();
		scrollManager.FrameUpdate();
		baddieManager.FrameUpdate();
		buddyManager.FrameUpdate();
		// The void gives chase once the run has started.
		if (m_openingPlayed)
		{
			theVoid.FrameUpdate();
		}
		boostGUI.FrameUpdate();
		distanceMarkerGUI.FrameUpdate();
		buddyGUI.FrameUpdate();

		if (!m_gameOver)
		{
			achievementService.LevelProgress(distanceThisRun, coinsThisRun);
		}
	}

	public void Exit()
	{
		m_exited = true;
		distanceMarkerGUI.Exit();
		distanceGUI.Exit();
		coinGUI.Exit();
		boostGUI.Exit();
		theVoid.Exit();
		buddyGUI.Exit();
		buddyManager.Exit();
		terrainManager.BaddieLoadedEvent -= baddieManager.SpawnBaddie;
		baddieManager.Exit();
		terrainManager.Exit();
		scrollManager.Exit();
		pug.Exit();
		PugCamera.instance.Exit();
	}

	/// <summary>
	/// World units the run goes on by, from the pug's progress or from a boost (the boosts add
	/// theirs in units a second).
	/// </summary>
	public void AddDistanceTraveled(float units)
	{
		m_distanceThisRun += units / UNITSPERMETER;
		if (DistanceTraveledEvent != null)
		{
			DistanceTraveledEvent();
		}
	}

	public void CoinCollected()
	{
		coinsThisRun++;
		if (CoinCollectedEvent != null)
		{
			CoinCollectedEvent();
		}
	}

	/// <summary>
	/// A hoop at this world position was touched: a pencil for the achievements, and its screen
	/// position for whoever spawns what comes from it.
	/// </summary>
	public void HoopTouched(Vector3 position)
	{
		achievementService.CollectPencil();
		if (HoopTouchedEvent != null)
		{
			HoopTouchedEvent(Camera.main.WorldToScreenPoint(position));
		}
	}

	public bool IsGameOver()
	{
		return m_gameOver;
	}

	/// <summary>
	/// The run is over, once however often it is called: the pug stops. A held revive is used to
	/// go on; with none, the market offers coins for one, and closing it ends the run.
	/// </summary>
	public void EndGame()
	{
		if (m_gameOver)
		{
			return;
		}
		m_gameOver = true;

		pug.GameOver();

		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		if (inventory.GetUtilityDataByType(REVIVE).quantity > 0)
		{
			inventory.UseUtility(REVIVE);
			inventory.SaveState();
			CancelGameOver();
			return;
		}

		PopUpMarketManager market = Instantiate(m_popUpMarketPrefab);
		market.Init(this);
		market.SetData(FinishRun, BuyRevive);
	}

	/// <summary>
	/// A held boost is used as the run starts.
	/// </summary>
	void UseHeldBoost()
	{
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		if (inventory.GetUtilityDataByType(BOOST).quantity > 0)
		{
			inventory.UseUtility(BOOST);
			inventory.SaveState();
			pug.BoostUtilityUsed();
		}
	}

	/// <summary>
	/// The market's coins now cover a revive: it is bought and used.
	/// </summary>
	void BuyRevive()
	{
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		inventory.RemoveCoins(inventory.GetUtilityDataByType(REVIVE).CoinCost);
		inventory.SaveState();
		CancelGameOver();
	}

	/// <summary>
	/// The run goes on: the pug gets up with the resurrection effects, the void is sent back, and
	/// the parts waiting on the end of the run are told.
	/// </summary>
	void CancelGameOver()
	{
		m_gameOver = false;
		pug.CancelGameOver();
		theVoid.Reset();
		pug.pugVFXs.resurrectionEffect.Play();
		pug.pugVFXs.resurrectionNova.StartNova();
		if (CancelGameOverEvent != null)
		{
			CancelGameOverEvent();
		}
	}

	/// <summary>
	/// The run ends: the achievements get the run's distance and coins, the records and the coins
	/// are kept, the play counts toward the ads, and the results screen is loaded.
	/// </summary>
	void FinishRun()
	{
		achievementService.LevelOver(distanceThisRun, coinsThisRun);

		RecordsService.instance.singleRunDistance = distanceThisRun;
		RecordsService.instance.singleRunCoins = coinsThisRun;
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		inventory.AddCoins(coinsThisRun);
		inventory.SaveState();

		ServiceLocator.Get.GetService<PugAdManager>().RecordPlay();

		SceneChangeManager.ChangeSceneNoLoading(RESULTSSCENE, true);
	}
}
