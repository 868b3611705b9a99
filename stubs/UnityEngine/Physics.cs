// Stand-in for the Unity engine's physics queries: rays against the colliders' boxes, filtered by layer mask.
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on a layer of the mask that the ray meets within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
			{
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float distance;
					if (c.enabled && Enter(c.bounds, origin, dir, out distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
					{
						hitInfo = new RaycastHit { collider = c, point = origin + dir * distance, distance = distance };
						found = true;
					}
				}
			}
			return found;
		}

		/// <summary>Every enabled collider that the ray meets.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			System.Collections.Generic.List<RaycastHit> hits = new System.Collections.Generic.List<RaycastHit>();
			foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
			{
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float distance;
					if (c.enabled && Enter(c.bounds, ray.origin, ray.direction, out distance))
						hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * distance, distance = distance });
				}
			}
			return hits.ToArray();
		}

		/// <summary>Slab test: the distance along the ray at which it enters the box (0 if it starts inside).</summary>
		static bool Enter(Bounds box, Vector3 origin, Vector3 dir, out float distance)
		{
			float near = 0f, far = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-6f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}
}
