using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program afresh for a test: clears the game's start flags and sound channels and boots a scene on a new data folder.
/// </summary>
static class Boot
{
	public static string Scene(int scene, string dataPath = null)
	{
		typeof(AppStartup).GetProperty("APP_STARTED").GetSetMethod(true).Invoke(null, new object[] { false });
		typeof(ServiceLocator).GetProperty("Get").GetSetMethod(true).Invoke(null, new object[] { null });
		// The sound channels are static, and their voices went with the old objects.
		((IDictionary)typeof(QuameVio.Audio.AudioManager).GetField("s_channels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		((IList)typeof(QuameVio.Audio.AudioManager).GetField("s_paused", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Engine.Boot(scene, dataPath);
		return dataPath;
	}

	/// <summary>
	/// The run scene past the pug's opening reveal (3 hidden frames, then four seconds of drawing in
	/// and looking scared), with no map baddies in the pug's way and the store's packs known, as the
	/// title leaves them for the market a lost run offers.
	/// </summary>
	public static GameplayManager Run(string dataPath = null)
	{
		Scene(3, dataPath);
		Engine.Run(1);
		TerrainManager.instance.BaddieLoadedEvent -= GameplayManager.instance.baddieManager.SpawnBaddie;
		ServiceLocator.Get.GetService<RALRENOR.Framework.IPurchaseService>().InitService(new[] { "coins_1", "coins_2" }, "", false, ok => { });
		Engine.Run(259);
		return GameplayManager.instance;
	}

	/// <summary>Runs frames until done holds (900 at the most), then checks that it does.</summary>
	public static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 900 && !done(); i++)
			Engine.Run(1);
		Assert.True(done());
	}

	/// <summary>Taps the control as EZ GUI's UIManager hands it a tap, then runs a frame.</summary>
	public static void Tap(IUIObject control)
	{
		POINTER_INFO tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		control.OnInput(ref tap);
		Engine.Run(1);
	}

	/// <summary>Taps the control on the active object of that name (or the first one under it), as the host's click does.</summary>
	public static void Click(string name)
	{
		Tap(GameObject.Find(name).GetComponentInChildren<IUIObject>());
	}

	/// <summary>The ids of the movement states the pug enters from now on.</summary>
	public static List<string> States(Pug pug)
	{
		List<string> states = new List<string>();
		pug.movementController.NewStateEvent += state => states.Add(state.id);
		return states;
	}

	/// <summary>What the program logs while the action runs.</summary>
	public static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return log.ToString();
	}
}
