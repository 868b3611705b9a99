/*
 * Boots scenes 8 and 9 by build index and checks the text the program writes to the console. The
 * first test expects the pug animation scene to log its switch to the run state after an animation
 * and its wait, and again when the up-arrow key is held. The second expects the shoe test
 * component to be gone after two frames while the bone animation stays, with no error or exception
 * logged.
 */
using UnityEngine;
using Xunit;

public class AnimationTestHarnessTests
{
	[Fact]
	public void PugAnimationsTestSendsRunThroughTheStubAfterEachAnimationAndItsWaitAndOnAKey()
	{
		Boot.Scene(8);
		string log = Boot.Log(() => Engine.Run(2));
		Assert.Contains("Playing anim 9 then Changing movement state to run", log);
		Assert.Contains("Pug movement state run", log);
		// After the first 2 frames, the next 140 log no new switch, but the 100 after those log
		// one. So the repeat comes somewhere between the 143rd and the 242nd frame run.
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
		string log = Boot.Log(() =>
		{
			Boot.Scene(9);
			Engine.Run(2);
		});
		GameObject shoe = GameObject.Find("ShoeTest");
		Assert.Null(shoe.GetComponent<ShoeTest>());
		Assert.NotNull(shoe.GetComponent<SmoothMoves.BoneAnimation>());
		Assert.DoesNotContain("Error", log);
		Assert.DoesNotContain("Exception", log);
	}
}
