// Stand-in for the Unity engine's PlayerPrefs: a key-value file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values = new Dictionary<string, object>();

		static string FilePath
		{
			get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		internal static void Load()
		{
			s_values = File.Exists(FilePath)
				? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
				: new Dictionary<string, object>();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_values));
		}

		static void Set(string key, object value)
		{
			s_values[key] = value;
			// Unlike Unity, which writes on Save or quit, each Set here rewrites the file.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, (long)value);
		}

		/// <summary>
		/// Unity also has SetFloat; here floats come only from the loaded file.
		/// </summary>
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is double ? (float)(double)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return s_values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static void DeleteAll()
		{
			s_values.Clear();
			Save();
		}
	}
}
