using System;

/// <summary>
/// The home screen's place in the app controller's place map.
/// </summary>
public static class HomeScreen
{
	public static readonly Type PLACE = typeof(HomeScreen);
}
