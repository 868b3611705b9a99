using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's streak of consecutive days played and whether today's giveaway is still to come,
/// kept across launches by date.
/// </summary>
public static class DailyGiveService
{
	const string LAST_DAY_KEY = "DailyGiveLastDay";
	const string STREAK_KEY = "DailyGiveStreak";
	const string GIVEN_DAY_KEY = "DailyGiveGivenDay";
	const string PLAYED_KEY = "DailyGiveHasPlayed";
	/// <summary>
	/// The streak counts up to this for the turns; the turn texts go up to dailygive_8turns.
	/// </summary>
	const int MAX_CLAMPED_DAYS = 5;

	static string today
	{
		get { return DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
	}

	/// <summary>
	/// Days played in a row, today included: the same day keeps the streak, the next day adds one,
	/// a gap starts again at one.
	/// </summary>
	public static int consecutiveDaysPlayed
	{
		get
		{
			string lastDay = PlayerPrefs.GetString(LAST_DAY_KEY, string.Empty);
			int streak = PlayerPrefs.GetInt(STREAK_KEY, 0);
			if (lastDay != today)
			{
				string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				streak = lastDay == yesterday ? streak + 1 : 1;
				PlayerPrefs.SetString(LAST_DAY_KEY, today);
				PlayerPrefs.SetInt(STREAK_KEY, streak);
			}
			return streak;
		}
	}

	public static int consecutiveDaysPlayedClamped
	{
		get { return Mathf.Clamp(consecutiveDaysPlayed, 1, MAX_CLAMPED_DAYS); }
	}

	/// <summary>
	/// True until the day's giveaway is started; set false when it is.
	/// </summary>
	public static bool dailyGiveAvailable
	{
		get { return PlayerPrefs.GetString(GIVEN_DAY_KEY, string.Empty) != today; }
		set { PlayerPrefs.SetString(GIVEN_DAY_KEY, value ? string.Empty : today); }
	}

	public static bool hasPlayedBefore
	{
		get { return PlayerPrefs.GetInt(PLAYED_KEY, 0) == 1; }
		set { PlayerPrefs.SetInt(PLAYED_KEY, value ? 1 : 0); }
	}
}
