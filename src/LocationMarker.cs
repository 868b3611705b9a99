/// <summary>
/// A distance popup that also names the place the pug has reached.
/// </summary>
public class LocationMarker : DistanceMarker
{
	public SpriteText locationText;
}
