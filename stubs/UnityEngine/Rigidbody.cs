// Stand-in for the Unity engine's Rigidbody: each physics step an awake body falls with gravity and moves by its
// velocity, sliding along the boxes of solid colliders; it sends OnCollisionEnter to both sides when it first
// touches one. Sleep keeps it still until WakeUp or until a controller runs into it; a kinematic body is moved only
// by its transform (it still meets triggers).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		bool m_sleeping;
		HashSet<Collider> m_touching = new HashSet<Collider>();

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }

		/// <summary>The middle of the body's collider, or its position when it has none.</summary>
		public Vector3 worldCenterOfMass
		{
			get
			{
				Collider own = GetComponent<Collider>();
				return own == null ? transform.position : own.bounds.center;
			}
		}

		public void Sleep()
		{
			m_sleeping = true;
		}

		public void WakeUp()
		{
			m_sleeping = false;
		}

		public bool IsSleeping()
		{
			return m_sleeping;
		}

		/// <summary>The colliders the body touched this step: OnCollisionEnter for those it did not touch before.</summary>
		internal void Touched(IEnumerable<Collider> colliders)
		{
			HashSet<Collider> now = new HashSet<Collider>(colliders);
			foreach (Collider c in now)
				if (!m_touching.Contains(c))
					Physics.SendCollisionEnter(GetComponent<Collider>(), c);
			m_touching = now;
		}
	}

	public class Collision
	{
		internal Collision(Collider other)
		{
			collider = other;
		}

		/// <summary>The other collider.</summary>
		public Collider collider { get; private set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}
}
