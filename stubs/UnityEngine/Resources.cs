// Stand-in for the Unity engine's Resources: text files under the Resources folder beside the build become
// TextAssets, prefabs come from the "prefabs" part of Scenes.json, and art that isn't there is a blank placeholder,
// the same one each time its path is loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_blanks = new Dictionary<string, Object>();

		internal static string Folder
		{
			get { return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = System.IO.Path.Combine(Folder, System.IO.Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir)
				? Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault()
				: null;
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
			if (systemTypeInstance == typeof(TextAsset))
				return null;
			GameObject prefab = SceneBuilder.Prefab(path);
			if (prefab != null && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)))
				return prefab;
			if (prefab != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return prefab.GetComponent(systemTypeInstance);
			Type type = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance;
			Object blank;
			if (!s_blanks.TryGetValue(type.FullName + ":" + path, out blank) || !blank)
				s_blanks[type.FullName + ":" + path] = blank = SceneBuilder.Placeholder(type, System.IO.Path.GetFileName(path));
			return blank;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			this.text = text;
		}
	}
}
