// Stand-in for the Unity engine's Bounds.
namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 otherLo = bounds.min;
			Vector3 otherHi = bounds.max;
			return lo.x <= otherHi.x && hi.x >= otherLo.x
				&& lo.y <= otherHi.y && hi.y >= otherLo.y
				&& lo.z <= otherHi.z && hi.z >= otherLo.z;
		}

		// Slab test; the distance is where the ray enters the box (negative when the origin is inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			Vector3 lo = min;
			Vector3 hi = max;
			distance = 0f;
			if (!Slab(o.x, d.x, lo.x, hi.x, ref tMin, ref tMax)
				|| !Slab(o.y, d.y, lo.y, hi.y, ref tMin, ref tMax)
				|| !Slab(o.z, d.z, lo.z, hi.z, ref tMin, ref tMax))
			{
				return false;
			}
			if (tMax < 0f)
			{
				return false;
			}
			distance = tMin;
			return true;
		}

		static bool Slab(float origin, float dir, float lo, float hi, ref float tMin, ref float tMax)
		{
			if (dir == 0f)
			{
				return origin >= lo && origin <= hi;
			}
			float t1 = (lo - origin) / dir;
			float t2 = (hi - origin) / dir;
			if (t1 > t2)
			{
				float t = t1;
				t1 = t2;
				t2 = t;
			}
			if (t1 > tMin)
			{
				tMin = t1;
			}
			if (t2 < tMax)
			{
				tMax = t2;
			}
			return tMin <= tMax;
		}
	}
}
