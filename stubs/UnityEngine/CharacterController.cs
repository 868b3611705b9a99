// Stand-in for the Unity engine's CharacterController: an upright box (radius × 2 wide and deep, height tall,
// around its position) that Move slides along the other colliders' boxes, stepping up ledges no higher than stepOffset
// while grounded. Each Move sets isGrounded and collisionFlags, sends OnControllerColliderHit to the controller's
// scripts for every collider it touches, and OnCollisionEnter to both sides when it first touches a Rigidbody's
// collider (which it also wakes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class CharacterController : Collider
	{
		HashSet<Collider> m_bodiesTouched = new HashSet<Collider>();

		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float stepOffset { get; set; } = 0.3f;

		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, new Vector3(2f * radius, height, 2f * radius)); }
		}

		/// <summary>Moves by motion as far as the other colliders let it, one axis after another (x, y, z).</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			List<Physics.Contact> contacts = new List<Physics.Contact>();
			Bounds box = bounds;
			CollisionFlags flags = CollisionFlags.None;

			float dx = Physics.Sweep(this, box, 0, motion.x, contacts);
			if (dx != motion.x && isGrounded && motion.y <= 0f)
			{
				float rise = Physics.StepHeight(this, box, motion.x);
				if (rise > 0f && rise <= stepOffset && Physics.Sweep(this, box, 1, rise, null) == rise)
				{
					Bounds raised = box;
					raised.center += new Vector3(0f, rise, 0f);
					float raisedDx = Physics.Sweep(this, raised, 0, motion.x, null);
					if (Mathf.Abs(raisedDx) > Mathf.Abs(dx))
					{
						box = raised;
						dx = Physics.Sweep(this, box, 0, motion.x, contacts);
					}
				}
			}
			if (dx != motion.x)
				flags |= CollisionFlags.Sides;
			box.center += new Vector3(dx, 0f, 0f);

			float dy = Physics.Sweep(this, box, 1, motion.y, contacts);
			if (dy != motion.y)
				flags |= motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
			box.center += new Vector3(0f, dy, 0f);

			float dz = Physics.Sweep(this, box, 2, motion.z, contacts);
			if (dz != motion.z)
				flags |= CollisionFlags.Sides;
			box.center += new Vector3(0f, 0f, dz);

			transform.position = box.center;
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;

			HashSet<Collider> bodies = new HashSet<Collider>();
			foreach (Physics.Contact contact in contacts)
			{
				ControllerColliderHit hit = new ControllerColliderHit { collider = contact.collider, normal = contact.normal };
				Engine.SendToScripts(gameObject, "OnControllerColliderHit", hit);
				Rigidbody body = contact.collider.GetComponent<Rigidbody>();
				if (body != null && bodies.Add(contact.collider))
				{
					body.WakeUp();
					if (!m_bodiesTouched.Contains(contact.collider))
						Physics.SendCollisionEnter(this, contact.collider);
				}
			}
			m_bodiesTouched = bodies;
			return flags;
		}
	}
}
