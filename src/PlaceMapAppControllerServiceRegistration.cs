using UnityEngine;

/// <summary>
/// Registers the app controller's place map as a service; the app opens on its default place.
/// </summary>
public class PlaceMapAppControllerServiceRegistration : ServiceRegistration
{
	ByTypePlaceMap m_placeMap;

	public void SetPlaceMap(ByTypePlaceMap placeMap)
	{
		m_placeMap = placeMap;
	}

	public override object CreateService(ServiceLoader loader, ServiceLocator locator)
	{
		locator.Register(typeof(ByTypePlaceMap), m_placeMap);
		Debug.Log("App controller opens on " + m_placeMap.defaultPlace.Name);
		return m_placeMap;
	}
}
