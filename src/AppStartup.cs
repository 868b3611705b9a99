using UnityEngine;

/// <summary>
/// Starts the app once: one object, kept across scenes, made from the "Services" prefab that carries
/// the service loader and the service registrations. Screens opened without the boot scene call Init
/// themselves.
/// </summary>
public class AppStartup : MonoBehaviour
{
	public static bool APP_STARTED { get; private set; }

	void Awake()
	{
		if (!APP_STARTED)
		{
			Init();
		}
	}

	public static void Init()
	{
		APP_STARTED = true;
		Debug.Log("AppStartup.Init");
		GameObject services = (GameObject)Instantiate(Resources.Load("Services", typeof(GameObject)));
		services.name = "Services";
		DontDestroyOnLoad(services);

		// Services the screens fetch that the loader doesn't register.
		ServiceLoader loader = services.GetComponent<ServiceLoader>();
		new FactoryServiceRegistration<ItemDataService, ItemDataService>()
			.SetServiceRegistration(loader);
		new FactoryServiceRegistration<InventoryService, InventoryService>()
			.SetServiceRegistration(loader);
		new FactoryServiceRegistration<MusicService, MusicService>()
			.SetServiceRegistration(loader);
		services.SetActive(true);
	}
}
