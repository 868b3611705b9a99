using UnityEngine;

/// <summary>
/// Registers the T component on the same object as a service when it wakes, and initializes it
/// when it is an AutoInitService. It goes on the service loader's object, after the loader.
/// </summary>
public class GenericMBServiceRegistration<T> : MonoBehaviour where T : MonoBehaviour
{
	void Awake()
	{
		T service = GetComponent<T>() ?? gameObject.AddComponent<T>();
		ServiceLocator locator = ServiceLocator.Get;
		locator.Register(typeof(T), service);
		Debug.Log("Service created: " + typeof(T).Name);
		AutoInitService autoInit = service as AutoInitService;
		if (autoInit != null)
		{
			autoInit.InitService(locator);
			Debug.Log("Service initialized: " + typeof(T).Name);
		}
	}
}
