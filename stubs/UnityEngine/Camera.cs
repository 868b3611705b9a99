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

		/// <summary>A screen point (pixels, z = distance in front) to the world, through the orthographic view.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2f * orthographicSize);
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x * pixelsPerUnit + Screen.width / 2f, local.y * pixelsPerUnit + Screen.height / 2f, local.z);
		}

		/// <summary>The ray from a screen point straight into the view.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * new Vector3(0f, 0f, 1f));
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
