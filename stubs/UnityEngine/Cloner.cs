// Stand-in for the Unity engine's Instantiate: clones a whole GameObject tree and points references inside
// the clone at the clone's own parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// A null original is not checked here and fails on the calls below, whereas Unity's
			// Instantiate throws an ArgumentException.
			if (source == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = Engine.Loading, wasAssets = Engine.CreatingAssets;
			Engine.Loading = true;
			Engine.CreatingAssets = false;
			GameObject root = CopyTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, pair.Value, from.GetType(), map);
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			Engine.Loading = wasLoading;
			Engine.CreatingAssets = wasAssets;
			if (root.activeInHierarchy)
				Engine.Activate(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_activeSelf = source.m_activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.m_gameObject = copy;
				made.name = copy.name;
				if (c is Behaviour b)
					((Behaviour)made).enabled = b.enabled;
				copy.m_components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.m_parent = copy.transform;
				copy.transform.m_children.Add(childCopy.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engineType = Engine.IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && (engineType || JsonUtility.Serialized(f)))
						f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType || depth > 8)
				return value;
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			// Only serializable classes in the global namespace are copied; one declared in a
			// namespace stays shared with the original, whereas Unity copies every serializable
			// class whatever its namespace.
			if (type.IsSerializable && !(value is Delegate) && type.Namespace == null)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}
	}
}
