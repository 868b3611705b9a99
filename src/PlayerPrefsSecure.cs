using UnityEngine;

/// <summary>
/// The 1.0 format's preferences, read for the upgrade to the save file. Values sit in PlayerPrefs
/// under their own keys; the upgrader removes the offsets they were stored with.
/// </summary>
public static class PlayerPrefsSecure
{
	public static void CheckVersion()
	{
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
