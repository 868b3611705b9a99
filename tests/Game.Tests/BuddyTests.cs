/*
 * Checks the power-up buddies in a run scene. Run writes the upgrade levels to the save and
 * reboots the run on the same data folder, so only the chosen power-ups are equipped. TouchHoop
 * drops a pencil hoop on the pug, and a frame later that is expected to bring a buddy. The tests
 * then step whole frames and check the buddies, the slot icons, the playing clip names, the time
 * scale, the pug's movement state and the run's counters. Spawn places baddies ahead of the pug.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BuddyTests
{
	/// <summary>
	/// A run, past the pug's opening reveal and with no baddies from the maps, in which only these
	/// power-ups are equipped (bought in the shop before it).
	/// </summary>
	static GameplayManager Run(params string[] equipped)
	{
		// This first boot only reaches the inventory to write the levels. Boot.Run boots scene 3
		// again on the same folder, so the run starts with the saved levels.
		string data = Boot.Scene(3);
		InventoryService inventory = ServiceLocator.Get.GetService<InventoryService>();
		foreach (PowerUpItem item in inventory.PowerUpList)
		{
			// Each listed id gets level 1 and every other power-up gets 0. A listed id that is not
			// in PowerUpList changes nothing.
			inventory.SetPowerUpUpgradeLevel(item.id, equipped.Contains(item.id) ? 1 : 0);
		}
		inventory.SaveState();
		return Boot.Run(data);
	}

	/// <summary>A pencil hoop where the pug is: the next frame the pug takes it.</summary>
	static void TouchHoop(GameplayManager run)
	{
		// Moving the hoop onto the pug is what lets the next frame count it as taken.
		PrefabFactory.instance.GetInstantiatedComponent(Prefabs.Hoop).transform.position = run.pug.transform.position;
		Engine.Run(1);
	}

	static T Spawn<T>(GameplayManager run, Prefabs kind, float ahead) where T : Baddie
	{
		// The offset adds ahead on x and 8 on y. The cast below relies on SpawnBaddie appending
		// the new baddie last.
		run.baddieManager.SpawnBaddie(PrefabFactory.instance.GetPrefab(kind).GetComponent<Baddie>(), run.pug.transform.position + new Vector3(ahead, 8f, 0f));
		return (T)run.baddieManager.activeBaddies.Last();
	}

	static BuddyGUIIcon Slot(GameplayManager run, int index)
	{
		return run.buddyGUI.m_iconPlacement[index].GetComponentInChildren<BuddyGUIIcon>();
	}

	static string[] Sounds()
	{
		// The names of clips on sources that are playing, so the tests can check which effect
		// sounds are on.
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
	}

	[Fact]
	public void AHoopBringsTheMagnetWhoseIconFliesToAFreeSlotThatFillsDownWhileItPullsCoinsInThenGoesAtItsEnd()
	{
		GameplayManager run = Run("Magnet");
		TouchHoop(run);

		Buddy magnet = Assert.Single(run.buddyManager.buddies);
		Assert.IsType<MagnetBuddy>(magnet);
		Assert.Contains("pencil_scribble", Sounds());
		Assert.True(run.pug.magnetEffect.GetComponent<Renderer>().enabled);
		BuddyGUIIcon slot = Slot(run, 0);
		Assert.Equal("Magnet", slot.Type);
		Assert.True(slot.m_iconFaded.enabled);
		Assert.False(slot.m_iconActive.enabled);

		// The icon plays its animation and particles, then flies to the slot, which turns on.
		Engine.Run(136);
		// The 136 frames are about 2.27 s at 1/60 s a frame, with the icon then within 1 unit of
		// its slot. The == null checks use the Unity object equality so that a destroyed object
		// counts as gone.
		BuddyFlyToObject flyTo = UnityEngine.Object.FindObjectOfType<BuddyFlyToObject>();
		Assert.InRange((slot.transform.position - flyTo.transform.position).magnitude, 0f, 1f);
		Engine.Run(3);
		Assert.True(flyTo == null);
		Assert.True(slot.m_iconActive.enabled);
		Assert.Contains("powerup_enabled", Sounds());
		Assert.InRange(slot.m_fillRenderer.Value, 0.7f, 0.72f);

		// A coin within the magnet's 300 comes to the pug.
		int coins = run.coinsThisRun;
		// The coin is 100 to the right and 250 up, about 269.3 away from the pug (sqrt(100² +
		// 250²)). That is inside the reach of 300, so it is collected within the 10 frames.
		PrefabFactory.instance.GetInstantiatedComponent(Prefabs.Coin).transform.position = run.pug.transform.position + new Vector3(100f, 250f, 0f);
		Engine.Run(10);
		Assert.Equal(coins + 1, run.coinsThisRun);

		// This makes 489 frames after the pickup frame, about 8.2 s. By then the magnet has ended
		// and its slot is expected to be blank again.
		Engine.Run(340);
		Assert.Empty(run.buddyManager.buddies);
		Assert.True(magnet == null);
		Assert.Equal("Blank", slot.Type);
		Assert.False(slot.m_iconActive.enabled);
		Assert.Contains("powerup_disabled", Sounds());
		Assert.False(run.pug.magnetEffect.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void TheBalloonLetsThePugFloatAndItsTutorialShowsOnceWhichTheSaveKeepsAndEachUseIsCounted()
	{
		GameplayManager run = Run("FloatBalloon");
		TouchHoop(run);
		Assert.True(run.pug.hasWings);
		// With the balloon active, holding up for one frame should put the pug in the balloonup
		// state.
		Engine.Run(1, new InputState { keys = { KeyCode.UpArrow } });
		Assert.Equal("balloonup", run.pug.movementController.currentMovementState.id);

		// There is one tutorial trigger 140 frames in. 360 frames later both the wings and the
		// trigger are gone.
		Engine.Run(140);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<TutorialTrigger>());
		Engine.Run(360);
		Assert.False(run.pug.hasWings);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<TutorialTrigger>());

		// A second balloon follows, and the finished tutorial is expected not to come back.
		TouchHoop(run);
		Engine.Run(140);
		Assert.True(Slot(run, 0).m_iconActive.enabled);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<TutorialTrigger>());

		// Ending the run and tapping the market pop-up's close button logs the use count, which is
		// 2 here after two balloons.
		run.EndGame();
		POINTER_INFO tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		string log = Boot.Log(() => UnityEngine.Object.FindObjectOfType<PopUpMarketManager>().m_closeButton.OnInput(ref tap));
		Assert.Contains("FloatBalloon=2", log);
		// Rebooting on the folder the run saved to reads the save back, and the save must hold the
		// finished balloon tutorial.
		Boot.Scene(3, Application.persistentDataPath);
		Assert.True(ServiceLocator.Get.GetService<SaveService>().data.tutorials.balloonTutorialCompleted);
	}

	[Fact]
	public void TheCoinBagThrowsItsCoinsInBurstsForThePugToCatch()
	{
		GameplayManager run = Run("CoinBag");
		TouchHoop(run);
		Assert.Contains("coinbag_on", Sounds());
		HashSet<CoinBagRigidBody> seen = new HashSet<CoinBagRigidBody>();
		// Adds up every coin seen so far, so coins collected or removed between checks still
		// count.
		Func<int> thrown = () =>
		{
			seen.UnionWith(UnityEngine.Object.FindObjectsOfType<CoinBagRigidBody>());
			return seen.Count;
		};

		// Five coins a burst at level 1, one a frame; the next burst half a second on, then every 1.5 s.
		Engine.Run(4);
		// The pickup frame plus these 4 make five frames and five coins. At 29 frames there are
		// still five. By 39 the second burst, 30 frames after the first, has thrown five more.
		Assert.Equal(5, thrown());
		Engine.Run(24);
		Assert.Equal(5, thrown());
		Engine.Run(10);
		Assert.Equal(10, thrown());

		Engine.Run(60);
		Assert.True(run.coinsThisRun > 0);
		// After 400 more frames the bag has run out.
		Engine.Run(400);
		Assert.Empty(run.buddyManager.buddies);
		Assert.Contains("coinbag_off", Sounds());

		// At level 5 (ten coins, a burst a second) the first burst starts at once, still one coin a frame.
		ServiceLocator.Get.GetService<InventoryService>().SetPowerUpUpgradeLevel("CoinBag", 5);
		// The new level applies to the next hoop only. The set of coins seen is emptied so the
		// count starts again.
		seen.Clear();
		TouchHoop(run);
		Engine.Run(1);
		// The pickup frame and one more give two coins, one a frame from the start. After 20 more
		// frames all ten of the burst are out.
		Assert.Equal(2, thrown());
		Engine.Run(20);
		Assert.Equal(10, thrown());
	}

	[Fact]
	public void TheEraserSparklesThePugAndItsErasersFlyToBaddiesOnScreenAndRemoveThem()
	{
		GameplayManager run = Run("Eraser");
		TouchHoop(run);
		Assert.True(run.pug.invincibilityEffect.particles[0].isPlaying);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<AttackEraser>().Length);
		// The bench sits 1800 ahead of the pug, far enough that the erasers must fly to it.
		BenchBaddie bench = Spawn<BenchBaddie>(run, Prefabs.BenchBaddie, 1800f);

		// Within 70 frames the erasers are thrown, they land, and the bench is destroyed.
		Engine.Run(40);
		Assert.Contains("eraser_throw", Sounds());
		Engine.Run(30);

		Assert.True(bench == null);
		Assert.Empty(run.baddieManager.activeBaddies);
		Assert.Contains("eraser_land", Sounds());
	}

	[Fact]
	public void TheBoySlowsTimeTo1HundredthHugsThePugThenItsRocketDashClearsTheBaddiesAndAddsItsDistance()
	{
		GameplayManager run = Run("Boy");
		Spawn<BenchBaddie>(run, Prefabs.BenchBaddie, 1500f);
		TouchHoop(run);
		Assert.Contains("boy_on", Sounds());
		int start = run.distanceThisRun;
		BoyBuddy boy = (BoyBuddy)run.buddyManager.buddies[0];

		// The slowdown is gradual: between 0.1 and 0.2 after 60 frames, and exactly 0.01 after 91.
		// At 0.01 each frame moves game time only 1/6000 s.
		Engine.Run(60);
		Assert.InRange(Time.timeScale, 0.1f, 0.2f);
		Engine.Run(31);
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Equal("PugHug", run.pug.pugAnimations.pugAnim.currentClip);
		Assert.Equal("BoyHug", boy.GetComponentInChildren<QuameVio.Anim.TTAnim>().currentClip);

		// Sixty frames later full speed is back, the bench spawned ahead has been cleared and the
		// pug is dashing.
		Engine.Run(60);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(run.baddieManager.activeBaddies);
		Assert.Equal("boyboost", run.pug.movementController.currentMovementState.id);
		Assert.Contains("pug_rocket", Sounds());

		// Runs at most 90 frames until the boy leaves. A boy that never leaves then fails the
		// check below instead of stalling the test.
		for (int frame = 0; frame < 90 && run.buddyManager.buddies.Count > 0; frame++)
		{
			Engine.Run(1);
		}
		Assert.Empty(run.buddyManager.buddies);
		Assert.InRange(run.distanceThisRun - start, 200, 205);
		Engine.Run(1);
		Assert.NotEqual("boyboost", run.pug.movementController.currentMovementState.id);
	}

	[Fact]
	public void OnlyEquippedPowerUpsComeAndNoneWhileBothSlotsAreTaken()
	{
		string[] equipped = { "Magnet", "CoinBag", "Eraser" };
		GameplayManager run = Run(equipped);
		// Three hoops with three equipped power-ups give only two buddies, because the third hoop
		// finds both slots taken.
		TouchHoop(run);
		TouchHoop(run);
		TouchHoop(run);

		Assert.Equal(2, run.buddyManager.buddies.Count);
		string[] types = run.buddyManager.buddies.Select(b => b.type).ToArray();
		Assert.Subset(new HashSet<string>(equipped), new HashSet<string>(types));
		// The slots fill in the order the buddies came, and both icons are still in flight.
		Assert.Equal(types, new[] { Slot(run, 0).Type, Slot(run, 1).Type });
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<BuddyFlyToObject>().Length);
	}

	[Fact]
	public void TheCatStartsNoFightWhileTheEraserIsOut()
	{
		GameplayManager run = Run("Eraser");
		TouchHoop(run);
		// Placed right at the pug's x, 8 above, where a cat would normally start its fight.
		Spawn<DeathBaddie>(run, Prefabs.DeathBaddie, 0f);

		Engine.Run(2);

		// The pug stays running and the achievement service counts no cat.
		Assert.Equal("run", run.pug.movementController.currentMovementState.id);
		Assert.Equal(0, ServiceLocator.Get.GetService<PugRunAchievementService>().LevelCats);
	}
}
