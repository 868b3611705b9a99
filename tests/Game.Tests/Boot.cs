using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program afresh for a test: clears the game's start flags and boots a scene on a new data folder.
/// </summary>
static class Boot
{
	public static string Scene(int scene, string dataPath = null)
	{
		typeof(AppStartup).GetProperty("APP_STARTED").GetSetMethod(true).Invoke(null, new object[] { false });
		typeof(ServiceLocator).GetProperty("Get").GetSetMethod(true).Invoke(null, new object[] { null });
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Engine.Boot(scene, dataPath);
		return dataPath;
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
