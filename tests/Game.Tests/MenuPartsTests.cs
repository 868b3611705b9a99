/*
 * Exercises three menu widgets in isolation, each built on a bare GameObject after the services
 * start: a screen's intro/outro sequencer controller, a 3D toggle button and a flashing highlight
 * button. Start destroys the intro film's manager so its scene changes cannot remove these
 * objects. Shown gives each on, off or flash object a Renderer whose enabled flag the assertions
 * read.
 */
using UnityEngine;
using Xunit;

public class MenuPartsTests
{
	/// <summary>Starts the services; the intro film's scene changes, which would take the parts away, are stopped.</summary>
	static void Start()
	{
		Boot.Scene(0);
		Object.DestroyImmediate(Object.FindObjectOfType<CinemaManager>());
	}

	static GameObject Shown(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Renderer>();
		return go;
	}

	[Fact]
	public void SequencerControllerIgnoresATransitionAskedForDuringAnother()
	{
		Start();
		UIAnimatorSequencer sequencer = new GameObject("Screen").AddComponent<UIAnimatorSequencer>();
		sequencer.m_playIntroOnStart = false;
		sequencer.m_animGameObj = sequencer.gameObject.AddComponent<Animation>();
		sequencer.m_introClip = new AnimationClip { name = "in" };
		sequencer.m_outroClip = new AnimationClip { name = "out" };
		UIAnimatorSequencerController controller = new UIAnimatorSequencerController(sequencer);
		// The out transition is requested while the in transition is still running and is dropped,
		// so after 70 frames only the intro callback has fired. The later request, made while
		// idle, does run.
		int ins = 0, outs = 0;
		controller.TransitionIn(() => ins++);
		controller.TransitionOut(() => outs++);
		Engine.Run(70);
		Assert.Equal(1, ins);
		Assert.Equal(0, outs);
		controller.TransitionOut(() => outs++);
		Engine.Run(70);
		Assert.Equal(1, outs);
	}

	[Fact]
	public void ToggleButtonFlipsShowsTheMatchingObjectAndReports()
	{
		Start();
		UIToggleButton3D toggle = new GameObject("Toggle").AddComponent<UIToggleButton3D>();
		toggle.m_onObject = Shown("On");
		toggle.m_offObject = Shown("Off");
		bool reported = false;
		// The delegate stores the value after each tap. The first tap turns it on and shows only
		// the on object, and the second turns it off and shows the off object.
		toggle.SetValueChangedDelegate(button => reported = ((UIToggleButton3D)button).ToggleValue);
		Boot.Tap(toggle);
		Assert.True(reported);
		Assert.True(toggle.m_onObject.GetComponent<Renderer>().enabled);
		Assert.False(toggle.m_offObject.GetComponent<Renderer>().enabled);
		Boot.Tap(toggle);
		Assert.False(reported);
		Assert.True(toggle.m_offObject.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void HighlightButtonReportsOnlyAfterItsFlashTime()
	{
		Start();
		UIHighLightButton3D button = new GameObject("Highlight").AddComponent<UIHighLightButton3D>();
		button.m_flashObject = Shown("Flash");
		button.m_flashTime = 0.5f;
		int clicks = 0;
		button.SetValueChangedDelegate(b => clicks++);
		// Two quick taps still report only once. With a 0.5 flash time, nothing is reported after
		// 27 frames and the flash is still showing. By 30 frames the single report has come and
		// the flash is hidden.
		Boot.Tap(button);
		Boot.Tap(button);
		Engine.Run(27);
		Assert.Equal(0, clicks);
		Assert.True(button.m_flashObject.GetComponent<Renderer>().enabled);
		Engine.Run(3);
		Assert.Equal(1, clicks);
		Assert.False(button.m_flashObject.GetComponent<Renderer>().enabled);
	}
}
