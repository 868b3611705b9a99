// Stand-in for the Unity engine's GameObject: a named node carrying components, active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal bool m_isAsset;
		Transform m_transform;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_isAsset = Engine.CreatingAssets;
			m_transform = new Transform { m_gameObject = this, name = name };
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_isAsset || m_destroyed)
					return false;
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			if (!wasActive && activeInHierarchy)
				Engine.Activate(this);
			else if (wasActive && !activeInHierarchy)
				Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			c.name = name;
			m_components.Add(c);
			if (!Engine.Loading && activeInHierarchy)
				Engine.Awaken(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.m_activeSelf)
				return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_children)
				Collect(child.gameObject, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.activeInHierarchy && (go.name == name || go.transform.Path().EndsWith("/" + name.TrimStart('/'))))
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that no object carries gives null here even when it is not a defined tag;
			// Unity throws for a tag that is not defined.
			return Engine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}
	}
}
