// Stand-in for the Unity engine's Camera: an orthographic view with the screen's aspect; it draws nothing.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Half the view's height in world units (Unity's default is 5).</summary>
		public float orthographicSize { get; set; } = 5f;

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				return Engine.SceneObjects()
					.Where(go => go.activeInHierarchy && go.tag == "MainCamera")
					.Select(go => go.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.enabled);
			}
		}
	}
}
