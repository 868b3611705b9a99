/*
 * Checks two platform-facing services on their own: the ad manager's show rules and the Flurry
 * event logger. Loader registers the Android/iOS Flurry implementation for FlurryService.
 * StartServices adds it after the boot scene so the logging test goes through that registration.
 */
using System.Collections.Generic;
using RALRENOR.Framework;
using UnityEngine;
using Xunit;

public class PlatformServicesTests
{
	class Loader : ServiceLoader
	{
		protected override void DoSetFactoryServiceRegistrations()
		{
			new FactoryServiceRegistration<FlurryService, AndroidIOSFlurryService>()
				.SetServiceRegistration(this);
		}
	}

	static void StartServices()
	{
		Boot.Scene(0);
		new GameObject("services").AddComponent<Loader>();
	}

	[Fact]
	public void AdsStartAfterThreePlaysThenShowEverySecondRequestAndNeverForPremiumUsers()
	{
		Boot.Scene(0);
		PugAdManager ads = new PugAdManager();
		ads.InitService(ServiceLocator.Get);
		// No ad shows during the first three plays. After that every second request shows one,
		// giving false, false, false, true, false, true, false.
		List<bool> shown = new List<bool>();
		for (int play = 0; play < 3; play++)
		{
			shown.Add(ads.ShowAd_PlayButton());
			ads.RecordPlay();
		}
		for (int request = 0; request < 4; request++)
		{
			shown.Add(ads.ShowAd_PlayButton());
		}
		Assert.Equal(new[] { false, false, false, true, false, true, false }, shown);

		// The premium flag set on one manager is seen by a newly made one, which shows no exit ad
		// on either request.
		ads.isPremiumUser = true;
		PugAdManager nextLaunch = new PugAdManager();
		nextLaunch.InitService(ServiceLocator.Get);
		Assert.Equal(new[] { false, false }, new[] { nextLaunch.ShowAd_ExitTally(), nextLaunch.ShowAd_ExitTally() });
	}

	[Fact]
	public void LogEventReachesFlurryWithItsParameters()
	{
		StartServices();
		Dictionary<string, string> parameters = new Dictionary<string, string> { { "Distance", "120" }, { "Coins", "7" } };
		string log = Boot.Log(() => ServiceLocator.Get.GetService<FlurryService>().LogEvent("GameEnd", parameters));
		Assert.Contains("Flurry: event GameEnd {Distance=120, Coins=7}", log);
	}
}
