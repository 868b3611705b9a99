using System;

/// <summary>
/// Maps places, keyed by type, for the app controller; it opens on defaultPlace.
/// </summary>
public class ByTypePlaceMap
{
	public Type defaultPlace;
}
