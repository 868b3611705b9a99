// Stand-in for the Unity engine's Transform: parent, children, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		/// <summary>
		/// With worldPositionStays this stub restores only the world position and rotation, and the
		/// local scale is left as it was. Unity also adjusts the local scale to keep the world
		/// scale.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (newParent != null)
				newParent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (!wasActive && gameObject.activeInHierarchy)
				Engine.Activate(gameObject);
			else if (wasActive && !gameObject.activeInHierarchy)
				Engine.Deactivate(gameObject);
		}

		public Transform root
		{
			get { return m_parent == null ? this : m_parent.root; }
		}

		/// <summary>
		/// In this stub an index out of range throws the list's ArgumentOutOfRangeException. Unity
		/// throws its own exception with a child-out-of-bounds message.
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_children).GetEnumerator();
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.m_children.Find(t => t.name == part && !t.m_destroyed);
				if (current == null)
					return null;
			}
			return current;
		}

		internal string Path()
		{
			return (m_parent == null ? "" : m_parent.Path()) + "/" + name;
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Inverse(m_parent.rotation) * value; }
		}

		/// <summary>The scale in world space: the local scales multiplied up the parents.</summary>
		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Scale(localScale, point);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_parent == null ? point : m_parent.InverseTransformPoint(point);
			Vector3 q = Inverse(localRotation) * (p - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}




		static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}
	}
}
