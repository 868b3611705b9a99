/*
 * Tests the run itself in a live gameplay scene: the start-up reveal and camera, boosts, key and
 * swipe input, movement states, the zoom limit, coin and hoop counting, the end of the run and
 * distance markers. Most tests start from Boot.Run and step frames with Engine.Run. They read the
 * pug's current movement state id or the list of state ids that Boot.States records. Probe is a
 * bare MovementState used to check the guard on the direction setters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunTests
{
	static string State(Pug pug)
	{
		return pug.movementController.currentMovementState.id;
	}

	[Fact]
	public void TheRunStartsAfterTheRevealAtTheSettingsSpeedWithTheCameraFollowingAndTheDistanceCounted()
	{
		Boot.Scene(3);
		GameplayManager run = GameplayManager.instance;
		Pug pug = run.pug;
		Vector3 start = pug.transform.position;
		// With follow already on, as the inspector can leave it, the camera's first use puts the pug inside the dead zone.
		UnityEngine.Object.FindObjectOfType<PugCamera>().m_followTargetEnabled = true;
		PugCamera.instance.FrameUpdate();
		// The ratio is the pug's share of the screen width from the left edge. For example, a pug
		// 300 right of the edge on a 1000-wide screen gives 0.3.
		Assert.InRange((pug.transform.position.x - PugCamera.leftEdge) / PugCamera.width, 0.25f, 0.55f);
		// The pencil-in reveal draws the pug from its sketch to its colours.
		Engine.Run(5);
		Func<float> lineDraw = () => pug.pugAnimations.pugAnim.gameObject.GetComponent<Renderer>().sharedMaterial.GetFloat("_lineDraw");
		Assert.InRange(lineDraw(), 0.9f, 1f);

		// After 200 frames the sketch line is fully gone, and the pug still stands idle at its
		// start.
		Engine.Run(195);
		Assert.Equal(0f, lineDraw());
		Assert.Equal(start, pug.transform.position);
		Assert.Equal("IdleNoBlink", pug.pugAnimations.pugAnim.currentClip);

		// 120 more frames start the run at the settings speed, with the pug held in the left
		// third. The GUI shows the distance as its plain integer string.
		Engine.Run(120);
		Assert.Equal("run", State(pug));
		Assert.Equal(SettingsService.Instance.pugSettings.runSpeed, pug.currentSpeed);
		Assert.True(run.distanceThisRun > 0);
		Assert.Equal(run.distanceThisRun.ToString(), run.distanceGUI.distanceGUIText.Text);
		float onScreen = (pug.transform.position.x - PugCamera.leftEdge) / PugCamera.width;
		Assert.InRange(onScreen, 0.25f, 0.37f);

		// The pug draws with a copy of its material that carries the costume's texture.
		Material drawn = pug.pugAnimations.pugAnim.gameObject.GetComponent<Renderer>().sharedMaterials[0];
		Assert.Equal(ServiceLocator.Get.GetService<InventoryService>().GetCurrentCostume(), drawn.mainTexture.name);
	}

	[Fact]
	public void AHeldBoostIsSpentAsTheRunStartsAndTheCountIsKept()
	{
		// Boot.Scene returns the data path, so the second boot reads the saved inventory.
		string data = Boot.Scene(3);
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		inventory.AddUtility("Boost3");

		// One held boost is spent as the run starts, so three become 2, and a reboot from the same
		// data still finds 2.
		Engine.Run(260);
		Assert.Equal("boyboost", State(GameplayManager.instance.pug));
		Assert.Equal(2, inventory.GetUtilityDataByType("Boost3").quantity);

		Boot.Scene(0, data);
		Assert.Equal(2, ServiceLocator.Get.GetService<InventoryService>().GetUtilityDataByType("Boost3").quantity);
	}

	[Fact]
	public void KeysJumpFlopOntoFlatGroundFailAndTapScampersWithTheBoostMeterShowingTheExtraSpeed()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		List<string> states = Boot.States(pug);

		// Up jumps, and down a few frames later flops onto flat ground, which fails back to run.
		// Right then scampers at 1.5 times run speed, with the boost meter at half.
		Engine.Run(1, new InputState { keys = { KeyCode.UpArrow } });
		Assert.Equal("JumpUp", pug.pugAnimations.pugAnim.currentClip);
		Engine.Run(10);
		Engine.Run(1, new InputState { keys = { KeyCode.DownArrow } });
		Engine.Run(80);
		Engine.Run(1, new InputState { keys = { KeyCode.RightArrow } });
		Engine.Run(2);

		Assert.Equal(new[] { "jumpup", "balloonending", "flop", "flopfail", "run", "scamper" }, states);
		Assert.Equal(1.5f * SettingsService.Instance.pugSettings.runSpeed, pug.currentSpeed);
		Assert.Equal(0.5f, run.boostGUI.m_boostMeter.Value, 3);
	}

	[Fact]
	public void AFlopOntoADownhillTileSlidesAndCountsACombo()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		List<string> states = Boot.States(pug);
		// A downhill tile in the air ahead, the pug dropped just above it.
		Vector3 tile = pug.transform.position + new Vector3(512f, 384f, 0f);
		PrefabFactory.instance.GetInstantiated(Prefabs.DownInOneTerrain).transform.position = tile;
		pug.transform.position = tile + new Vector3(0f, 128f, 0f);

		Engine.Run(1);
		// The flop lands on the downhill tile and turns into a slide, counting one chained flop
		// and one slide.
		Engine.Run(1, new InputState { keys = { KeyCode.DownArrow } });
		Engine.Run(5);

		Assert.Equal("slide", states[states.IndexOf("flop") + 1]);
		Assert.Equal(1, FlopMovementState.successfulChainedFlops);
		Assert.Equal(1, ServiceLocator.Get.GetService<PugRunAchievementService>().LevelSlides);
	}

	[Fact]
	public void SwipesWithin60DegreesOfUpJumpOfDownFlopAndOtherwiseOrATapScamper()
	{
		Boot.Scene(-1);
		PugInput input = new PugInput();
		Vector3 center = new Vector3(512f, 384f, 0f);
		// Pressed at the middle, dragged 200 pixels, released: what the drag gave.
		Func<Vector3, string> swipe = direction =>
		{
			Engine.Run(1, new InputState { mouseButton = true, mousePosition = center });
			input.FrameUpdate();
			Engine.Run(1, new InputState { mouseButton = true, mousePosition = center + 200f * direction });
			input.FrameUpdate();
			// Flags from the drag frame are joined into one word. The release frame is checked
			// apart, so a press with no drag shows as " then scamper".
			string given = (input.jumpDown ? "jump" : "") + (input.flopDown ? "flop" : "") + (input.scamperDown ? "scamper" : "");
			Engine.Run(1);
			input.FrameUpdate();
			return given + (input.scamperDown ? " then scamper" : "");
		};
		// Unit vector at an angle from straight up, with sin for x and cos for y: 0 is up and 180
		// is down.
		Func<float, Vector3> at = degreesFromUp => new Vector3(Mathf.Sin(degreesFromUp * Mathf.Deg2Rad), Mathf.Cos(degreesFromUp * Mathf.Deg2Rad), 0f);

		// 55 degrees is within 60 of up and jumps, and 65 is outside and scampers. -130 is within
		// 60 of down and flops, and a press with no drag scampers only on release.
		Assert.Equal("jump", swipe(at(55f)));
		Assert.Equal("scamper", swipe(at(65f)));
		Assert.Equal("flop", swipe(at(-130f)));
		Assert.Equal(" then scamper", swipe(Vector3.zero));
	}

	/// <summary>
	/// Exposes the protected setters so a test can write a direction and read back what was kept.
	/// </summary>
	class Probe : MovementState
	{
		public override string id
		{
			get { return "probe"; }
		}

		public override void Init()
		{
		}

		public override void FrameUpdate()
		{
		}

		public Vector3 Set(Vector3 direction)
		{
			movementDirection = direction;
			return movementDirection;
		}

		public Vector3 SetY(float y)
		{
			movementDirectionY = y;
			return movementDirection;
		}
	}

	[Fact]
	public void AnInfiniteOrNaNSpeedKeepsTheAxisItHad()
	{
		Probe probe = new Probe();
		probe.Set(new Vector3(1f, 2f, 3f));

		// NaN for x and positive infinity for z leave the old 1 and 3, and only the finite y takes
		// 5. SetY with negative infinity then keeps y at 5.
		Assert.Equal(new Vector3(1f, 5f, 3f), probe.Set(new Vector3(float.NaN, 5f, float.PositiveInfinity)));
		Assert.Equal(new Vector3(1f, 5f, 3f), probe.SetY(float.NegativeInfinity));
	}

	[Fact]
	public void AJumpWithWingsBecomesTheBalloonFromInsideItsInitAndOnlyTheBalloonIsAnnounced()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		// With wings, the jump becomes the balloon from inside the jump's Init, so the state list
		// records only balloonup.
		pug.hasWings = true;
		List<string> states = Boot.States(pug);

		Engine.Run(1, new InputState { keys = { KeyCode.UpArrow } });

		Assert.Equal(new[] { "balloonup" }, states);
		Assert.IsType<BalloonUpMovementState>(pug.movementController.currentMovementState);
		Assert.Equal("StartFloat", pug.pugAnimations.pugAnim.currentClip);
	}

	[Fact]
	public void TheBoostUtilityCarriesThePugInvincibleFor800MetersThenItRunsOn()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		int before = run.distanceThisRun;

		// The boost still holds after 180 frames and is over by 200. It covers 801 to 850 metres,
		// all counted as boost distance, and within 60 more frames the pug runs.
		pug.BoostUtilityUsed();
		Assert.Equal("boyboost", State(pug));
		Assert.True(pug.isInvincible);
		Engine.Run(180);
		Assert.Equal("boyboost", State(pug));
		Engine.Run(20);

		Assert.NotEqual("boyboost", State(pug));
		Assert.InRange(run.distanceThisRun - before, 801, 850);
		Assert.InRange(ServiceLocator.Get.GetService<PugRunAchievementService>().LevelBoostDistance, 801, 850);
		List<string> states = Boot.States(pug);
		Engine.Run(60);
		Assert.Contains("run", states);
	}

	[Fact]
	public void ZoomingInFurtherThanAThirdStopsAtAThird()
	{
		Boot.Run();

		// Zoom asked for at 0.1 stops at an orthographic size of 3 times 768.
		PugCamera.instance.zoomController.SetZoom(0.1f, 1f);
		Engine.Run(70);

		Assert.Equal(768f * 3f, Camera.main.orthographicSize, 1);
	}

	[Fact]
	public void CoinsAndHoopsAreCountedAndTheEndOfTheRunKeepsItsResultsOnce()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		// Only the hoop's own counting here: no buddy from it (a magnet would pull the map's coins in too).
		run.buddyManager.Exit();
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		PugRunAchievementService achievements = ServiceLocator.Get.GetService<PugRunAchievementService>();
		int coinsBefore = inventory.coins;
		Component coin = PrefabFactory.instance.GetInstantiatedComponent(Prefabs.Coin);
		coin.transform.position = pug.transform.position + new Vector3(100f, 0f, 0f);
		Vector3 hoop = pug.transform.position + new Vector3(200f, 0f, 0f);
		PrefabFactory.instance.GetInstantiatedComponent(Prefabs.Hoop).transform.position = hoop;
		Vector3 touched = Vector3.zero, expected = Vector3.one;
		// The event gives the hoop's screen point. The expected point is computed at that moment,
		// since the camera keeps moving.
		run.HoopTouchedEvent += screen =>
		{
			touched = screen;
			expected = Camera.main.WorldToScreenPoint(hoop);
		};

		Engine.Run(30);

		Assert.IsType<Coin>(coin);
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal(1, run.coinsThisRun);
		Assert.Equal("1", run.coinGUI.coinGUIText.Text);
		Assert.Equal(expected, touched);
		Assert.Equal(1, achievements.LevelPencils);

		int distance = run.distanceThisRun;
		// Called twice, EndGame still keeps its results once: one play, the run's distance and one
		// coin. The pug does not move on the next update.
		run.EndGame();
		run.EndGame();
		Vector3 stopped = pug.transform.position;
		run.FrameUpdate();

		Assert.True(run.IsGameOver());
		Assert.Equal(stopped, pug.transform.position);
		// With no revive held the market is offered; closing it ends the run.
		POINTER_INFO tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		UnityEngine.Object.FindObjectOfType<PopUpMarketManager>().m_closeButton.OnInput(ref tap);
		Assert.Equal(coinsBefore + 1, inventory.coins);
		Assert.Equal(1, achievements.OverallPlays);
		Assert.Equal(distance, achievements.LevelDistance);
		Assert.Equal(distance, RecordsService.instance.singleRunDistance);
		Assert.Equal(1, RecordsService.instance.singleRunCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("PugRandomNumberGenKey-1", 0));
		Engine.Run(1);
		Assert.Equal(5, Application.loadedLevel);
	}

	[Fact]
	public void DistanceMarkersPopAtEach500MetersWithAPlaceNameAtEach1000()
	{
		GameplayManager run = Boot.Run();

		// 64 distance units make one metre, so 500 × 64 brings up the plain 500 marker.
		run.AddDistanceTraveled(500f * 64f);
		Engine.Run(1);
		DistanceMarker marker = run.distanceMarkerGUI.GetComponentInChildren<DistanceMarker>();
		Assert.IsNotType<LocationMarker>(marker);
		Assert.Equal("500", marker.distanceText.Text);

		// 300 frames clear the first marker. Another 500 then brings a location marker at 1000
		// carrying one of the place names.
		Engine.Run(300);
		Assert.Null(run.distanceMarkerGUI.GetComponentInChildren<DistanceMarker>());
		run.AddDistanceTraveled(500f * 64f);
		Engine.Run(1);

		LocationMarker location = run.distanceMarkerGUI.GetComponentInChildren<LocationMarker>();
		Assert.Equal("1000", location.distanceText.Text);
		Assert.Contains(location.locationText.Text, new[] { "The Dog Park", "Downtown", "The Beach" });
	}
}
