using UnityEngine;

/// <summary>
/// The 1.0 format's preferences, read for the upgrade to the save file. Values sit in PlayerPrefs
/// under their own keys; the upgrader removes the offsets they were stored with.
/// </summary>
public static class PlayerPrefsSecure
{
	const string VERSION_KEY = "PlayerPrefsSecureVersion";
	const string VERSION = "1.0";

	/// <summary>
	/// Marks the stored preferences with the format this helper reads.
	/// </summary>
	public static void CheckVersion()
	{
		if (PlayerPrefs.GetString(VERSION_KEY, string.Empty) != VERSION)
		{
			PlayerPrefs.SetString(VERSION_KEY, VERSION);
		}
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
