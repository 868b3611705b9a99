// Stand-in for the Unity engine's Camera, only as far as the EZ GUI stand-in needs it (the type and
// Camera.main); the engine's camera proper is written with the rest of the world.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on a live object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
					if (camera.enabled && camera.tag == "MainCamera")
						return camera;
				return null;
			}
		}
	}
}
