/// <summary>
/// Build indices of the scenes the code asks for by name.
/// </summary>
public enum SceneEnum
{
	TITLE = 1
}
