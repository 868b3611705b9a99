using UnityEngine;
using Xunit;

public class AnimationTestHarnessTests
{
	[Fact]
	public void PugAnimationsTestSendsRunThroughTheStubAfterEachAnimationAndItsWaitAndOnAKey()
	{
		Boot.Scene(3);
		Engine.Run(1);
		Pug pug = GameplayManager.instance.pug;
		GameObject harness = new GameObject("PugAnimationsTest");
		harness.SetActive(false);
		PugAnimationsTest test = harness.AddComponent<PugAnimationsTest>();
		test.pug = pug;
		test.pugAnimationsToTest = pug.pugAnimations;
		test.pugSuperSprite = harness.AddComponent<SuperSprite>();
		harness.SetActive(true);

		string log = Boot.Log(() => Engine.Run(2));
		Assert.Contains("Playing anim 9 then Changing movement state to run", log);
		Assert.Contains("Pug movement state run", log);
		Assert.DoesNotContain("Changing movement state to run", Boot.Log(() => Engine.Run(140)));
		Assert.Contains("Playing anim 9 then Changing movement state to run", Boot.Log(() => Engine.Run(100)));
		InputState key = new InputState();
		key.keys.Add(KeyCode.UpArrow);
		log = Boot.Log(() => Engine.Run(1, key));
		Assert.Contains("Playing anim 9 then Changing movement state to run", log);
	}

	[Fact]
	public void ShoeTestRemovesItselfOnStartAndTheEmptyComponentsSitInASceneWithoutError()
	{
		Boot.Scene(0);
		GameObject go = new GameObject("Parts");
		go.AddComponent<ShoeTest>();
		go.AddComponent<AnimTrigger>();
		go.AddComponent<MaterialSwapper>();
		string log = Boot.Log(() => Engine.Run(2));
		Assert.Null(go.GetComponent<ShoeTest>());
		Assert.NotNull(go.GetComponent<SmoothMoves.BoneAnimation>());
		Assert.DoesNotContain("Error", log);
		Assert.DoesNotContain("Exception", log);
	}
}
