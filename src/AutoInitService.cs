/// <summary>
/// A service that the framework initializes once every service is registered.
/// </summary>
public interface AutoInitService
{
	void InitService(ServiceLocator locator);
}
