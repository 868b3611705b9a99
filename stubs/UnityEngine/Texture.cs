// Stand-in for the Unity engine's textures: blank placeholders that keep their name and size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
	}
}
