using System;
using UnityEngine;

/// <summary>
/// Creates a TImpl and registers it as TService: a component on the loader's object for a
/// MonoBehaviour, a plain instance otherwise.
/// </summary>
public class FactoryServiceRegistration<TService, TImpl> : ServiceRegistration where TImpl : TService
{
	public FactoryServiceRegistration<TService, TImpl> SetRegistrationGroup(int group)
	{
		RegistrationGroup = group;
		return this;
	}

	public override object CreateService(ServiceLoader loader, ServiceLocator locator)
	{
		object service = typeof(Component).IsAssignableFrom(typeof(TImpl))
			? (object)loader.gameObject.AddComponent(typeof(TImpl))
			: Activator.CreateInstance(typeof(TImpl));
		locator.Register(typeof(TService), service);
		Debug.Log("Service created: " + typeof(TService).Name + " as " + typeof(TImpl).Name);
		return service;
	}
}
