// Stand-in for the Unity engine's Sprite: a blank image asset that keeps its name.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Sprite()
		{
		}
	}
}
