// Stand-in for the Unity engine's WrapMode: what a clip does when it reaches its end.
namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}
}
