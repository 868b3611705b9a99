using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the services when it wakes: collects the registrations, creates each service, then
/// calls InitService in registration-group order (lower groups first, unset groups last,
/// registration order within a group).
/// </summary>
public abstract class ServiceLoader : MonoBehaviour
{
	List<ServiceRegistration> m_registrations = new List<ServiceRegistration>();

	protected abstract void DoSetFactoryServiceRegistrations();

	public void AddRegistration(ServiceRegistration registration)
	{
		m_registrations.Add(registration);
	}

	void Awake()
	{
		DoSetFactoryServiceRegistrations();
		ServiceLocator locator = new ServiceLocator();
		ServiceLocator.Get = locator;
		List<ServiceRegistration> ordered = m_registrations
			.OrderBy(r => r.RegistrationGroup.HasValue ? 0 : 1)
			.ThenBy(r => r.RegistrationGroup ?? 0)
			.ToList();
		List<object> services = m_registrations.Select(r => r.CreateService(this, locator)).ToList();
		foreach (ServiceRegistration registration in ordered)
		{
			object service = services[m_registrations.IndexOf(registration)];
			if (service is AutoInitService)
			{
				((AutoInitService)service).InitService(locator);
			}
			Debug.Log("Service ready: " + service.GetType().Name);
		}
	}
}
