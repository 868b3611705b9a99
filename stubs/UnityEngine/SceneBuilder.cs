// Stand-in for the Unity engine's scene and prefab files: builds a scene from Scenes.json beside the build, and
// fills every serialized reference the data leaves out with a blank placeholder. A reference is a resource name, a
// scene object's path ("/Root/Child"), or inside an inline or prefab definition a part of that object ("." itself,
// "./Child"), which its clones then have as their own; a material may be given inline with its shader's floats. Its "physics" part holds the project's physics settings
// (gravity, the pairs of layers that don't collide), which Unity keeps beside the scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal static class SceneBuilder
	{
		const int PlaceholderDepth = 3;
		static JObject s_scenes;
		/// <summary>The component whose values are being set; "." and "./path" values are found at its object.</summary>
		static Component s_filling;
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		sealed class ObjectConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return typeof(Object).IsAssignableFrom(objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				JToken token = JToken.Load(reader);
				if (token.Type == JTokenType.Object && objectType == typeof(Material))
					return MaterialAsset((JObject)token);
				if (token.Type == JTokenType.Object)
					return Pick(BuildObject((JObject)token, null, true, 0), objectType);
				if (token.Type != JTokenType.String)
					return null;
				string path = (string)token;
				if (path == "." || path.StartsWith("./"))
				{
					// A part of the object being filled, so that a prefab's own parts are cloned with it.
					Transform part = path == "." ? s_filling.transform : s_filling.transform.Find(path.Substring(2));
					return part == null ? null : Pick(part.gameObject, objectType);
				}
				if (!path.StartsWith("/"))
					return Resources.Load(path, objectType);
				GameObject found = Engine.SceneObjects().FirstOrDefault(go => go.transform.Path() == path);
				return found == null ? null : Pick(found, objectType);
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}
		}

		static readonly JsonSerializer s_serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new JsonUtility.FieldsOnly(),
			Converters = { new ObjectConverter() }
		});

		/// <summary>A material asset with the float properties of its shader that the data gives: { "name", "floats" }.</summary>
		static Material MaterialAsset(JObject def)
		{
			Material material = (Material)Placeholder(typeof(Material), (string)def["name"]);
			foreach (JProperty property in ((JObject)def["floats"]).Properties())
				material.SetFloat(property.Name, (float)property.Value);
			return material;
		}

		static Object Pick(GameObject go, Type type)
		{
			return type.IsAssignableFrom(typeof(GameObject)) ? (Object)go : go.GetComponent(type);
		}

		static JObject Scenes
		{
			get
			{
				if (s_scenes == null)
				{
					s_scenes = JObject.Parse(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Scenes.json")));
					if (s_scenes["physics"]?["gravity"] != null)
						Physics.gravity = s_scenes["physics"]["gravity"].ToObject<Vector3>(s_serializer);
					foreach (JToken pair in s_scenes["physics"]?["ignoredLayerCollisions"] ?? new JArray())
						Physics.IgnoreLayerCollision((int)pair[0], (int)pair[1]);
				}
				return s_scenes;
			}
		}

		/// <summary>A prefab of the "prefabs" part of Scenes.json, as Resources.Load finds it; null if there is none.</summary>
		internal static GameObject Prefab(string name)
		{
			GameObject prefab;
			if (!s_prefabs.TryGetValue(name, out prefab) || !prefab)
			{
				JObject def = Scenes["prefabs"]?[name] as JObject;
				prefab = def == null ? null : BuildObject(def, null, true, 0);
				s_prefabs[name] = prefab;
			}
			return prefab;
		}

		internal static void Build(int scene)
		{
			JArray roots = Scenes[scene.ToString()] as JArray;
			if (roots == null)
			{
				Debug.LogError("Scene " + scene + " is not in Scenes.json");
				return;
			}
			bool wasLoading = Engine.Loading;
			Engine.Loading = true;
			List<KeyValuePair<Component, JObject>> pending = new List<KeyValuePair<Component, JObject>>();
			List<GameObject> built = roots.Select(root => Create((JObject)root, null, pending)).ToList();
			foreach (KeyValuePair<Component, JObject> entry in pending)
				Fill(entry.Key, entry.Value, 0);
			Engine.Loading = wasLoading;
			foreach (GameObject go in built)
				if (go.activeInHierarchy)
					Engine.Activate(go);
		}

		static GameObject Create(JObject def, Transform parent, List<KeyValuePair<Component, JObject>> pending)
		{
			GameObject go = new GameObject((string)def["name"] ?? "GameObject");
			if (parent != null)
				go.transform.SetParent(parent, false);
			go.m_activeSelf = (bool?)def["active"] ?? true;
			go.tag = (string)def["tag"] ?? go.tag;
			if (def["position"] != null)
				go.transform.localPosition = def["position"].ToObject<Vector3>(s_serializer);
			JObject components = def["components"] as JObject ?? new JObject();
			foreach (JProperty property in components.Properties())
			{
				Type type = FindType(property.Name);
				Component c = go.GetComponent(type) ?? go.AddComponent(type);
				pending.Add(new KeyValuePair<Component, JObject>(c, property.Value as JObject ?? new JObject()));
			}
			foreach (JToken child in def["children"] ?? new JArray())
				Create((JObject)child, go.transform, pending);
			return go;
		}

		/// <summary>An inline object definition: a prefab that Instantiate clones.</summary>
		static GameObject BuildObject(JObject def, Transform parent, bool asset, int depth)
		{
			bool wasAssets = Engine.CreatingAssets, wasLoading = Engine.Loading;
			Engine.CreatingAssets = asset;
			Engine.Loading = true;
			List<KeyValuePair<Component, JObject>> pending = new List<KeyValuePair<Component, JObject>>();
			GameObject go = Create(def, parent, pending);
			foreach (KeyValuePair<Component, JObject> entry in pending)
				Fill(entry.Key, entry.Value, depth + 1);
			Engine.CreatingAssets = wasAssets;
			Engine.Loading = wasLoading;
			return go;
		}

		static Type FindType(string name)
		{
			Type type = typeof(SceneBuilder).Assembly.GetTypes().FirstOrDefault(t => t.FullName == name || t.Name == name);
			if (type == null)
				throw new InvalidDataException("Scenes.json names an unknown component " + name);
			return type;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && !Engine.IsEngineType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (JsonUtility.Serialized(f))
						yield return f;
		}

		/// <summary>Sets the values the data gives and a blank placeholder for each serialized field left empty.</summary>
		static void Fill(object target, JObject values, int depth)
		{
			if (Engine.IsEngineType(target.GetType()))
			{
				// The engine's own components take the values the data gives, through their properties.
				foreach (JProperty given in values == null ? new JProperty[0] : values.Properties())
				{
					PropertyInfo p = target.GetType().GetProperty(given.Name);
					p.SetValue(target, given.Value.ToObject(p.PropertyType, s_serializer));
				}
				return;
			}
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				JToken value = values == null ? null : values[f.Name];
				if (value != null)
				{
					Component outer = s_filling;
					s_filling = target as Component ?? outer;
					f.SetValue(target, value.ToObject(f.FieldType, s_serializer));
					s_filling = outer;
				}
				else if (f.GetValue(target) == null || (f.GetValue(target) is Object o && !o))
					f.SetValue(target, Blank(f.FieldType, f.Name, target as Component, depth));
			}
		}

		static object Blank(Type type, string fieldName, Component owner, int depth)
		{
			if (type == typeof(string))
				return "";
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (depth >= PlaceholderDepth)
				return null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				// A blank part of a prefab belongs to the prefab, so that each instance gets its own copy.
				bool prefab = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
				Object blank = Placeholder(type, fieldName, prefab || owner == null || owner.gameObject.m_isAsset, owner == null || prefab ? null : owner.transform, depth);
				return blank;
			}
			if (type.IsClass && !type.IsAbstract && type.IsSerializable && type.Namespace == null && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object instance = Activator.CreateInstance(type);
				Fill(instance, null, depth + 1);
				return instance;
			}
			return null;
		}

		internal static Object Placeholder(Type type, string name)
		{
			return Placeholder(type, name, true, null, 0);
		}

		static Object Placeholder(Type type, string name, bool asset, Transform parent, int depth)
		{
			if (type == typeof(Object))
				type = typeof(GameObject);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract)
					return null;
				JObject def = new JObject { ["name"] = name, ["components"] = new JObject() };
				if (type != typeof(GameObject) && type != typeof(Transform))
					((JObject)def["components"])[type.FullName] = new JObject();
				GameObject go = BuildObject(def, parent, asset, depth);
				if (!asset && !Engine.Loading && go.activeInHierarchy)
					Engine.Activate(go);
				return Pick(go, type);
			}
			if (type.IsAbstract)
				return null;
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}
	}
}
