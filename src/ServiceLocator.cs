using System;
using System.Collections.Generic;

/// <summary>
/// Holds the running services by the type they were registered under. Get is null until the
/// services start.
/// </summary>
public class ServiceLocator
{
	public static ServiceLocator Get { get; internal set; }

	Dictionary<Type, object> m_services = new Dictionary<Type, object>();

	public void Register(Type serviceType, object service)
	{
		m_services[serviceType] = service;
	}

	/// <summary>
	/// Returns the service registered under T, or null when none was.
	/// </summary>
	public T GetService<T>() where T : class
	{
		object service;
		m_services.TryGetValue(typeof(T), out service);
		return service as T;
	}
}
