/*
 * Boots scene 0, reloads it, and checks that one AppStartup remains and that the Services object
 * is the same instance.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootSceneStartsTheAppOnceAndKeepsItsObjectAcrossScenes()
	{
		Boot.Scene(0);
		Assert.True(AppStartup.APP_STARTED);
		GameObject services = GameObject.Find("Services");
		Assert.NotNull(services);
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		Engine.Run(1);
		Assert.Single(Object.FindObjectsOfType<AppStartup>());
		Assert.Same(services, GameObject.Find("Services"));
	}
}
