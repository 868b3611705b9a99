/*
 * Checks that a ServiceLoader subclass registering one factory service in group -500 makes the
 * locator return it, while an unregistered type yields null.
 */
using UnityEngine;
using Xunit;

public class ServiceFrameworkTests
{
	public class Early { }
	public class Unregistered { }

	class Loader : ServiceLoader
	{
		protected override void DoSetFactoryServiceRegistrations()
		{
			new FactoryServiceRegistration<Early, Early>().SetRegistrationGroup(-500).SetServiceRegistration(this);
		}
	}

	[Fact]
	public void UnregisteredServiceIsNull()
	{
		Boot.Scene(0);
		new GameObject("loader").AddComponent<Loader>();
		Assert.Null(ServiceLocator.Get.GetService<Unregistered>());
		Assert.NotNull(ServiceLocator.Get.GetService<Early>());
	}
}
