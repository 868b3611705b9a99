using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServiceFrameworkTests
{
	public static List<string> InitOrder = new List<string>();

	public class Unset : AutoInitService { public void InitService(ServiceLocator l) { InitOrder.Add("unset"); } }
	public class Late : AutoInitService { public void InitService(ServiceLocator l) { InitOrder.Add("-100"); } }
	public class Early : AutoInitService { public void InitService(ServiceLocator l) { InitOrder.Add("-500"); } }
	public class Component : MonoBehaviour, AutoInitService { public void InitService(ServiceLocator l) { InitOrder.Add("component"); } }
	public interface IComponent { }
	public class Unregistered { }

	class Loader : ServiceLoader
	{
		protected override void DoSetFactoryServiceRegistrations()
		{
			new FactoryServiceRegistration<Unset, Unset>().SetServiceRegistration(this);
			new FactoryServiceRegistration<Late, Late>().SetRegistrationGroup(-100).SetServiceRegistration(this);
			new FactoryServiceRegistration<Component, Component>().SetServiceRegistration(this);
			new FactoryServiceRegistration<Early, Early>().SetRegistrationGroup(-500).SetServiceRegistration(this);
		}
	}

	GameObject StartLoader()
	{
		Boot.Scene(0);
		InitOrder.Clear();
		GameObject go = new GameObject("loader");
		go.AddComponent<Loader>();
		return go;
	}

	[Fact]
	public void InitServiceRunsLowerGroupsFirstAndUnsetLast()
	{
		StartLoader();
		Assert.Equal(new[] { "-500", "-100", "unset", "component" }, InitOrder);
	}

	[Fact]
	public void UnregisteredServiceIsNull()
	{
		StartLoader();
		Assert.Null(ServiceLocator.Get.GetService<Unregistered>());
		Assert.NotNull(ServiceLocator.Get.GetService<Early>());
	}

	[Fact]
	public void MonoBehaviourServiceIsAComponentOfTheLoader()
	{
		GameObject go = StartLoader();
		Component service = ServiceLocator.Get.GetService<Component>();
		Assert.Same(go.GetComponent<Component>(), service);
	}
}
