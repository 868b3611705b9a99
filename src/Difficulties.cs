/// <summary>
/// Difficulty of a level panel, parsed case-insensitively from a map's "difficulty" property.
/// </summary>
public enum Difficulties
{
	idioteasy,
	easy,
	medium,
	hard
}
