/// <summary>
/// One service for a ServiceLoader to create. Registrations without a group are set up after
/// every grouped one.
/// </summary>
public abstract class ServiceRegistration
{
	public int? RegistrationGroup { get; protected set; }

	public void SetServiceRegistration(ServiceLoader loader)
	{
		loader.AddRegistration(this);
	}

	/// <summary>
	/// Creates the service on the loader and registers it; returns the service.
	/// </summary>
	public abstract object CreateService(ServiceLoader loader, ServiceLocator locator);
}
