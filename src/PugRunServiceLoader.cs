/*
 * Registers this build's service implementations with the framework loader. It first maps the app
 * controller to its home screen, then registers the version, social, purchase, game-center,
 * push-notification and analytics services, and finally the save, purchase-history, achievement
 * and ad services. Most external services get stub, base or Android implementations here. Only the
 * save and game-center registrations set explicit groups (-500 and -400), and
 * PugRunAchievementService needs both of them when it initializes.
 */
using UnityEngine;
using RALRENOR.Framework;

public class PugRunServiceLoader : ServiceLoader
{
    /// <summary>
    /// The group values here are the ones this loader sets explicitly; all other registrations use
    /// the framework's default.
    /// </summary>
    protected override void DoSetFactoryServiceRegistrations()
    {
        SetupAppController();

		RegisterVersionService();
		RegisterFacebookService();
		RegisterIPurchaseService();
		RegisterGameCenterService();
        RegisterPushNotificationService();
		RegisterFlurryService();

		// The achievement service reads this save service during its own InitService.
		new FactoryServiceRegistration<SaveService, SaveServiceImpl>()
			.SetRegistrationGroup(-500)
				.SetServiceRegistration(this);
		Debug.Log("[" + Time.time + "] Save service registered." );

		new FactoryServiceRegistration<PurchaseHistoryService, PurchaseHistoryService>()
			.SetServiceRegistration(this);

		new FactoryServiceRegistration<PugRunAchievementService, PugRunAchievementService>()
			.SetServiceRegistration(this);
		new FactoryServiceRegistration<PugAdManager, PugAdManager>()
			.SetServiceRegistration(this);
		Debug.Log("[" + Time.time + "] Achievement service registered.");
    }

	private void RegisterVersionService()
	{
		new FactoryServiceRegistration<VersionService, StubVersionService>()
		     .SetServiceRegistration(this);
	}

	private void RegisterGameCenterService()
	{
		// PugRunAchievementService warns and skips binding if this service cannot be found when it
		// initializes.
		new FactoryServiceRegistration<IGameCenterPlayStoreService, AndroidGameCenterPlayStoreService>()
			.SetRegistrationGroup(-400)
				.SetServiceRegistration(this);
	}

	private void RegisterFacebookService()
	{
		new FactoryServiceRegistration<FacebookService, StubFacebookService>()
			.SetServiceRegistration(this);
	}

	private void RegisterIPurchaseService()
	{
		Debug.LogWarning("PurchaseService Init as BasePurchaseService");
		new FactoryServiceRegistration<IPurchaseService, BasePurchaseService>()
			.SetServiceRegistration(this);
	}

	private void RegisterPushNotificationService()
	{
	    // Binds the push-notification contract to the Android receiver, whose InitService passes
	    // fixed credential strings.
	    new FactoryServiceRegistration<PushNotificationReceiverService, AndroidPushNotificationReceiverService>()
			.SetServiceRegistration(this);
	}

	private void RegisterFlurryService()
	{
        new FactoryServiceRegistration<FlurryService, AndroidIOSFlurryService>()
            .SetServiceRegistration(this);
	}

    /// <summary>
    /// The type-based place map opens HomeScreen.PLACE when no other place is chosen.
    /// </summary>
    private void SetupAppController()
    {
        PlaceMapAppControllerServiceRegistration registration =
            new PlaceMapAppControllerServiceRegistration();
        ByTypePlaceMap map = new ByTypePlaceMap();
        map.defaultPlace = HomeScreen.PLACE;
        registration.SetPlaceMap( map );
        registration.SetServiceRegistration(this);
    }

}
