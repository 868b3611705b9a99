using UnityEngine;

/// <summary>
/// Starts the app once: one object, kept across scenes, that carries the service loader and the
/// service registrations. Screens opened without the boot scene call Init themselves.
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
		GameObject services = new GameObject("Services");
		DontDestroyOnLoad(services);
	}
}
