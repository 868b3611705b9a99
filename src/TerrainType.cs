/// <summary>
/// A kind of terrain: the set of level maps listed in Resources/Levels/&lt;name&gt;.
/// </summary>
public enum TerrainType
{
	CHARLIE
}
