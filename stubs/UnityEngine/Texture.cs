// Stand-in for the Unity engine's textures: blank placeholders that keep their name.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}
