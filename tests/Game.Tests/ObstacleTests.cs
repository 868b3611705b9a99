/*
 * Checks the run's obstacles and the chasing void against a live gameplay scene. Spawn hands a
 * prefab's Baddie to the baddie manager ahead of the pug at the floor height and takes the newest
 * entry of the active list. Tests then step frames and read the pug's recorded movement states,
 * the obstacles' particles, colliders and rigidbodies, the achievement counters and the log. The
 * void is placed through GUI coordinates but measured by its world position.
 */
using System.Collections.Generic;
using QuameVio.Anim;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
	/// <summary>A baddie of the kind, handed to the run as the terrain hands them, this far ahead of the pug on its floor.</summary>
	static T Spawn<T>(GameplayManager run, Prefabs kind, float ahead) where T : Baddie
	{
		// 128 is the height the map's own bush stands at (see the 2432, 128 check), so spawned
		// baddies stand on the same ground.
		run.baddieManager.SpawnBaddie(PrefabFactory.instance.GetPrefab(kind).GetComponent<Baddie>(), new Vector3(run.pug.transform.position.x + ahead, 128f, 0f));
		List<Baddie> baddies = run.baddieManager.activeBaddies;
		// The cast throws if the newest baddie is not a T, so the prefab kind must match the type
		// asked for.
		return (T)baddies[baddies.Count - 1];
	}

	static PugRunAchievementService Achievements
	{
		get { return ServiceLocator.Get.GetService<PugRunAchievementService>(); }
	}

	[Fact]
	public void TheMapsBaddiesComeWithTheTerrainAndGoOnceFarLeftOfTheScreen()
	{
		Boot.Scene(3);
		GameplayManager run = GameplayManager.instance;
		// 300 frames let the terrain lay out and bring in the map's own bush.
		Engine.Run(300);

		BushObstacle bush = run.baddieManager.GetComponentInChildren<BushObstacle>();
		Assert.Equal(new Vector3(2432f, 128f, 0f), bush.transform.position);
		Assert.Contains(bush, run.baddieManager.activeBaddies);

		BenchBaddie behind = Spawn<BenchBaddie>(run, Prefabs.BenchBaddie, 0f);
		// Moved 1030 left of the screen's left edge, the bench leaves the active list within one
		// frame and is destroyed (Unity's == null check), while the bush stays.
		behind.transform.position = new Vector3(PugCamera.leftEdge - 1030f, 128f, 0f);
		Engine.Run(1);

		Assert.DoesNotContain(behind, run.baddieManager.activeBaddies);
		Assert.True(behind == null);
		Assert.Contains(bush, run.baddieManager.activeBaddies);
	}

	[Fact]
	public void TheBushSlowsThePugWhichShakesFreeAndItsLeavesBurstOnce()
	{
		GameplayManager run = Boot.Run();
		List<string> states = Boot.States(run.pug);
		BushObstacle bush = Spawn<BushObstacle>(run, Prefabs.BushBaddie, 300f);

		// 300 ahead is reached within 20 frames. The hit slows the pug below run speed and removes
		// the bush's collider, and 100 frames later the pug has shaken free and is running.
		Engine.Run(20);
		Assert.Equal(new[] { "bush" }, states);
		Assert.True(run.pug.currentSpeed < SettingsService.Instance.pugSettings.runSpeed);
		Assert.True(bush.pugHitAnimation.isPlaying);
		Assert.True(bush.leafBurst.particleSystems[0].isPlaying);
		Assert.Null(bush.GetComponent<Collider>());

		Engine.Run(100);
		Assert.Equal(new[] { "bush", "shake", "run" }, states);
	}

	[Fact]
	public void TheTireRollsOnceOnScreenTripsAPugThatRunsIntoItLowCarriesOneThatLandsOnItAndFliesFromAnInvinciblePug()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		List<string> states = Boot.States(pug);
		TireBaddie tire = Spawn<TireBaddie>(run, Prefabs.TireBaddie, 2200f);
		Vector3 start = tire.transform.position;

		// 2200 ahead is off screen, so the tire holds still for 10 frames and starts rolling once
		// it is on screen. Rolling into the pug trips it, and 120 frames later the pug is more
		// than 128 past the tire.
		Engine.Run(10);
		Assert.Equal(start, tire.transform.position);
		Engine.Run(60);
		Assert.True(tire.transform.position.x < start.x);
		Engine.Run(60);
		Assert.Contains("tumble", states);
		Engine.Run(120);
		Assert.True(pug.transform.position.x > tire.transform.position.x + 128f);

		TireBaddie ridden = Spawn<TireBaddie>(run, Prefabs.TireBaddie, 1000f);
		// Dropped 200 above the tire, the pug lands on it and rides in the tire state, with the
		// tire moving left at 750.
		pug.transform.position = ridden.transform.position + new Vector3(0f, 200f, 0f);
		ridden.PugHit(pug);
		Engine.Run(1);
		Assert.Equal("tire", pug.movementController.currentMovementState.id);
		Assert.Equal(-750f, ridden.GetComponent<Rigidbody>().velocity.x, 0);

		// Made invincible by the boost, a pug hitting the tire from 200 to the left and 8 below
		// sends it up and right at over 512 on each axis, and the tire moves to layer 8.
		pug.BoostUtilityUsed();
		TireBaddie knocked = Spawn<TireBaddie>(run, Prefabs.TireBaddie, 1000f);
		pug.transform.position = knocked.transform.position - new Vector3(200f, 8f, 0f);
		knocked.PugHit(pug);
		Assert.True(knocked.GetComponent<Rigidbody>().velocity.x > 512f);
		Assert.True(knocked.GetComponent<Rigidbody>().velocity.y > 512f);
		Assert.Equal(8, knocked.gameObject.layer);
	}

	[Fact]
	public void TheBenchBouncesThePugBack()
	{
		GameplayManager run = Boot.Run();
		List<string> states = Boot.States(run.pug);
		Spawn<BenchBaddie>(run, Prefabs.BenchBaddie, 300f);

		// A bench hit gives a bounce with negative speed, so the pug is pushed back, and counts
		// one bench knock.
		Engine.Run(20);

		Assert.Equal("bounce", states[0]);
		Assert.True(run.pug.currentSpeed < 0f);
		Assert.Equal(1, Achievements.LevelBenchKnock);
	}

	[Fact]
	public void ACrateRunIntoBouncesThePugBackAndBreaksIntoParticlesWithItsColliderOff()
	{
		GameplayManager run = Boot.Run();
		List<string> states = Boot.States(run.pug);
		CrateBaddie crate = Spawn<CrateBaddie>(run, Prefabs.CrateBaddie, 300f);

		// Breaking plays the particles, removes the rigidbody, and turns off both the collider and
		// the renderer hidden on hit.
		Engine.Run(20);

		Assert.Equal("bounce", states[0]);
		Assert.True(crate.brokenParticles.particleSystems[0].isPlaying);
		Assert.Null(crate.GetComponent<Rigidbody>());
		Assert.False(crate.GetComponent<Collider>().enabled);
		Assert.False(crate.rendererToHideOnHit.enabled);
	}

	[Fact]
	public void ACrateBreaksOnlyForAPugLeftOfItAndNoMoreThan128AboveAndOnlyOnce()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		CrateBaddie crate = Spawn<CrateBaddie>(run, Prefabs.CrateBaddie, 1000f);
		Vector3 at = crate.transform.position;

		// 129 above is one unit too high, and a pug at the crate's own x is not left of it, so
		// neither call breaks the crate.
		pug.transform.position = at + new Vector3(-10f, 129f, 0f);
		crate.Break(pug);
		pug.transform.position = at;
		crate.Break(pug);
		Assert.True(crate.GetComponent<Collider>().enabled);

		pug.transform.position = at + new Vector3(-10f, 128f, 0f);
		// At -10, 128 it breaks. The second call does not count again, so the break counter stays
		// at 1.
		crate.Break(pug);
		crate.Break(pug);
		Assert.False(crate.GetComponent<Collider>().enabled);
		Assert.Equal(1, Achievements.LevelCrateBreak);
	}

	[Fact]
	public void TheCatScaresOnScreenAndAPugThatTouchesItFightsAndLosesTheRun()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		DeathBaddie cat = Spawn<DeathBaddie>(run, Prefabs.DeathBaddie, 2000f);
		TTAnim catAnim = cat.GetComponentInChildren<TTAnim>();

		// 2000 ahead, the cat is idle at first and plays its scare loop once on screen after 80
		// frames. Touching it within 30 more frames gives facesmash and the cat's jump, and the
		// run is not over yet.
		Engine.Run(1);
		Assert.Equal("Idle", catAnim.currentClip);
		Engine.Run(80);
		Assert.Equal("CatScareLoop", catAnim.currentClip);
		string log = Boot.Log(() => Engine.Run(30));
		Assert.Equal("facesmash", pug.movementController.currentMovementState.id);
		Assert.Equal("CatJump", catAnim.currentClip);
		// Pulled up to 1024 behind the pug when the cat struck, then creeping on slowly.
		Assert.InRange(run.theVoid.worldPosition.x - (pug.transform.position.x - 1024f), 0f, 100f);
		Assert.False(run.IsGameOver());

		// The fight ends the run 45 frames later, logs the cat loss and counts one cat.
		log += Boot.Log(() => Engine.Run(45));
		Assert.True(pug.pugVFXs.dogCatFight.particleSystems[0].isPlaying);
		Assert.True(run.IsGameOver());
		Assert.Contains("Flurry: event Lost By Cat", log);
		Assert.Equal(1, Achievements.LevelCats);
	}

	[Fact]
	public void TheVoidChasesCatchesAPugThatStopsAndResetSendsItBack()
	{
		GameplayManager run = Boot.Run();
		Pug pug = run.pug;
		TheVoid theVoid = run.theVoid;
		float before = theVoid.worldPosition.x;
		// In 30 frames the void gains more than 500 but stays over 512 behind the pug.
		Engine.Run(30);
		Assert.True(theVoid.worldPosition.x > before + 500f);
		Assert.True(theVoid.worldPosition.x < pug.transform.position.x - 512f);

		// Reset sends it back, so on the next frame it is behind where it was.
		theVoid.Reset();
		before = theVoid.worldPosition.x;
		Engine.Run(1);
		Assert.True(theVoid.worldPosition.x < before);

		// Sent back past its furthest, it gives chase again.
		theVoid.transform.position = GuiWorldConversions.WorldToGui(pug.transform.position - new Vector3(theVoid.maxDistanceBehindPug + 100f, 0f, 0f));
		Engine.Run(1);
		// With the pug paused and the void placed 500 past it, one frame is enough to catch it and
		// end the run.
		pug.movementController.Pause(true);
		theVoid.transform.position = GuiWorldConversions.WorldToGui(pug.transform.position + new Vector3(500f, 0f, 0f));
		string log = Boot.Log(() => Engine.Run(1));
		Assert.True(run.IsGameOver());
		Assert.Contains("Flurry: event Lost By Void", log);
	}

	[Fact]
	public void TheVoidSpeedsUpFrom1150CloseBehindThePugTo1500AtItsFurthest()
	{
		GameplayManager run = Boot.Run();
		TheVoid theVoid = run.theVoid;
		Vector3 pug = run.pug.transform.position;
		// Places the void a given distance behind the pug, steps it once and divides the move by
		// the frame time to get its speed.
		System.Func<float, float> speedAt = behind =>
		{
			theVoid.transform.position = GuiWorldConversions.WorldToGui(pug - new Vector3(behind, 0f, 0f));
			float from = theVoid.worldPosition.x;
			theVoid.FrameUpdate();
			return (theVoid.worldPosition.x - from) / Time.deltaTime;
		};

		float closest = theVoid.minDistanceBehindPug, furthest = theVoid.maxDistanceBehindPug;
		Assert.Equal(1150f, speedAt(closest + 50f), 0);
		// Halfway between closest and furthest expects 1150 + 350/32 (about 1160.9), not the 1325
		// a straight line would give. The speed stays near 1150 through the middle and reaches
		// 1500 only at the furthest.
		Assert.Equal(1150f + 350f / 32f, speedAt((closest + furthest) / 2f), 0);
		Assert.Equal(1500f, speedAt(furthest), 0);
	}
}
