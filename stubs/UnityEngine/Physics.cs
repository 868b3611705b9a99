// Stand-in for the Unity engine's physics: rays against the colliders' boxes, filtered by layer mask; the
// sweeps that CharacterController.Move and Rigidbody use to slide along boxes, on layers that meet; and the step the player loop runs
// each frame before Update, which moves the awake Rigidbodies and sends OnTriggerEnter for each new overlap of a
// trigger with a controller or a body.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public static class Physics
	{
		/// <summary>Every layer but Unity's "Ignore Raycast" (2).</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>Unity's default gravity.</summary>
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>How far two faces may cross and still count as only touching.</summary>
		const float Touch = 0.01f;

		static HashSet<long> s_triggerPairs = new HashSet<long>();

		/// <summary>The project's layer collision matrix: the pairs of layers whose colliders pass through each other.</summary>
		static readonly bool[,] s_ignoredLayers = new bool[32, 32];

		internal static void IgnoreLayerCollision(int layer1, int layer2)
		{
			s_ignoredLayers[layer1, layer2] = s_ignoredLayers[layer2, layer1] = true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		/// <summary>The nearest enabled collider on a layer of the mask that the ray meets within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in Hits(origin, direction, maxDistance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		/// <summary>Every collider the ray meets.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return Hits(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers).ToArray();
		}

		/// <summary>As in Unity, a ray does not meet a collider it starts inside.</summary>
		static IEnumerable<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			Vector3 dir = direction.normalized;
			foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
			{
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float distance;
					Bounds box = c.bounds;
					if (c.enabled && !box.Contains(origin) && Enter(box, origin, dir, out distance) && distance <= maxDistance)
						yield return new RaycastHit { collider = c, distance = distance };
				}
			}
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

		internal struct Contact
		{
			public Collider collider;
			public Vector3 normal;
		}

		static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		static Vector3 Unit(int axis, float length)
		{
			return new Vector3(axis == 0 ? length : 0f, axis == 1 ? length : 0f, axis == 2 ? length : 0f);
		}

		/// <summary>Whether the boxes overlap on every axis but the given one (touching faces don't count).</summary>
		static bool OverlapOthers(Bounds a, Bounds b, int axis)
		{
			for (int i = 0; i < 3; i++)
				if (i != axis && (Get(a.min, i) >= Get(b.max, i) - Touch || Get(a.max, i) <= Get(b.min, i) + Touch))
					return false;
			return true;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return OverlapOthers(a, b, -1);
		}

		static bool SameBody(Collider a, Collider b)
		{
			for (Transform t = a.transform; t != null; t = t.parent)
				if (t == b.transform)
					return true;
			for (Transform t = b.transform; t != null; t = t.parent)
				if (t == a.transform)
					return true;
			return false;
		}

		/// <summary>The enabled, solid colliders of active objects on layers that meet the mover's, that it can run into.</summary>
		static List<Collider> Solids(Collider mover)
		{
			List<Collider> solids = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && !s_ignoredLayers[mover.gameObject.layer, go.layer])
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled && !c.isTrigger && !SameBody(c, mover))
							solids.Add(c);
			return solids;
		}

		/// <summary>
		/// How far the box can move along the axis, up to d, before a solid collider ahead stops it; those that stop
		/// it are added to contacts. Colliders it already overlaps don't hold it.
		/// </summary>
		internal static float Sweep(Collider mover, Bounds box, int axis, float d, List<Contact> contacts)
		{
			if (d == 0f)
				return 0f;
			float allowed = d;
			List<Collider> stoppers = new List<Collider>();
			foreach (Collider c in Solids(mover))
			{
				Bounds other = c.bounds;
				if (!OverlapOthers(box, other, axis))
					continue;
				float gap = d > 0f ? Get(other.min, axis) - Get(box.max, axis) : Get(other.max, axis) - Get(box.min, axis);
				if (d > 0f ? gap < -Touch : gap > Touch)
					continue;
				gap = d > 0f ? Mathf.Max(gap, 0f) : Mathf.Min(gap, 0f);
				if (Mathf.Abs(gap) > Mathf.Abs(allowed))
					continue;
				if (Mathf.Abs(gap) < Mathf.Abs(allowed))
				{
					allowed = gap;
					stoppers.Clear();
				}
				stoppers.Add(c);
			}
			if (contacts != null)
			{
				float side = d > 0f ? 1f : -1f;
				foreach (Collider c in stoppers)
					contacts.Add(new Contact { collider = c, normal = Unit(axis, -side) });
			}
			return allowed;
		}

		/// <summary>How high the box must rise to pass over the solid colliders that stop it moving dx along x.</summary>
		internal static float StepHeight(Collider mover, Bounds box, float dx)
		{
			float rise = 0f;
			foreach (Collider c in Solids(mover))
			{
				Bounds other = c.bounds;
				float gap = dx > 0f ? other.min.x - box.max.x : box.min.x - other.max.x;
				if (OverlapOthers(box, other, 0) && gap >= -Touch && gap < Mathf.Abs(dx))
					rise = Mathf.Max(rise, other.max.y - box.min.y);
			}
			return rise;
		}

		internal static void SendCollisionEnter(Collider a, Collider b)
		{
			Engine.SendToScripts(b.gameObject, "OnCollisionEnter", new Collision(a));
			Engine.SendToScripts(a.gameObject, "OnCollisionEnter", new Collision(b));
		}

		/// <summary>Moves a body's box by its velocity for dt, axis by axis; a stopped axis loses its speed.</summary>
		internal static void Integrate(Rigidbody body, float dt)
		{
			body.velocity += gravity * dt;
			Collider own = body.GetComponent<Collider>();
			if (own == null || own.isTrigger)
			{
				body.transform.position += body.velocity * dt;
				return;
			}
			List<Contact> contacts = new List<Contact>();
			Bounds box = own.bounds;
			Vector3 start = box.center;
			Vector3 velocity = body.velocity;
			for (int axis = 0; axis < 3; axis++)
			{
				float d = Get(velocity, axis) * dt;
				float moved = Sweep(own, box, axis, d, contacts);
				if (moved != d)
					velocity = velocity - Unit(axis, Get(velocity, axis));
				box.center += Unit(axis, moved);
			}
			body.velocity = velocity;
			body.transform.position += box.center - start;
			body.Touched(contacts.Select(c => c.collider));
		}

		/// <summary>One physics step: the awake bodies move, then each new overlap of a trigger with a controller or a body is announced to both.</summary>
		internal static void Step()
		{
			List<GameObject> live = Engine.SceneObjects().Where(go => go.activeInHierarchy).ToList();
			foreach (GameObject go in live)
				foreach (Rigidbody body in go.GetComponents<Rigidbody>())
					if (!body.IsSleeping() && !body.isKinematic)
						Integrate(body, Time.deltaTime);

			List<Collider> all = live.SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled).ToList();
			List<Collider> movers = all.Where(c => c is CharacterController || c.GetComponent<Rigidbody>() != null).ToList();
			HashSet<long> pairs = new HashSet<long>();
			foreach (Collider mover in movers)
			{
				foreach (Collider other in all)
				{
					if ((!mover.isTrigger && !other.isTrigger) || SameBody(mover, other) || !Overlap(mover.bounds, other.bounds))
						continue;
					int low = System.Math.Min(mover.GetInstanceID(), other.GetInstanceID());
					int high = System.Math.Max(mover.GetInstanceID(), other.GetInstanceID());
					long pair = ((long)low << 32) | (uint)high;
					if (pairs.Add(pair) && !s_triggerPairs.Contains(pair))
					{
						Engine.SendToScripts(other.gameObject, "OnTriggerEnter", mover);
						Engine.SendToScripts(mover.gameObject, "OnTriggerEnter", other);
					}
				}
			}
			s_triggerPairs = pairs;
		}
	}
}
