// Stand-in for the Google Play Games plugin for Unity's PlayGamesPlatform, with no network: a local
// player who signs in at once; achievement progress and leaderboard scores are kept in memory for the
// life of the process and given back on load. Reports and loads need the player signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using RALRENOR.Framework;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform s_instance;

		PlayGamesLocalUser m_localUser = new PlayGamesLocalUser();
		Dictionary<string, BaseAchievementData> m_achievements = new Dictionary<string, BaseAchievementData>();
		// Leaderboard id -> user id -> that user's best score.
		Dictionary<string, Dictionary<string, BaseScoreData>> m_scores = new Dictionary<string, Dictionary<string, BaseScoreData>>();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new PlayGamesPlatform();
				}
				return s_instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (s_instance != null)
			{
				Log("already initialized; ignoring InitializeInstance.");
				return;
			}
			s_instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Log("activated.");
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return m_localUser; }
		}

		public void Authenticate(Action<bool> callback)
		{
			m_localUser.authenticated = true;
			Log("signed in as " + m_localUser.id + ".");
			callback(true);
		}

		/// <summary>
		/// Progress never goes down; 100 or more completes the achievement.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!SignedIn("ReportProgress"))
			{
				callback(false);
				return;
			}
			BaseAchievementData current;
			if (m_achievements.TryGetValue(achievementID, out current))
			{
				progress = Math.Max(progress, current.percentCompleted);
			}
			m_achievements[achievementID] = new BaseAchievementData(progress >= 100, false, achievementID, DateTime.UtcNow, progress);
			Log("achievement " + achievementID + " at " + progress + "%.");
			callback(true);
		}

		/// <summary>
		/// The achievements the player has made progress on, titled by their ids.
		/// </summary>
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			if (!SignedIn("LoadAchievementDescriptions"))
			{
				callback(new IAchievementDescription[0]);
				return;
			}
			callback(m_achievements.Keys.Select(id => (IAchievementDescription)new BaseAchievementDescriptionData("", false, id, 0, id, "")).ToArray());
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (!SignedIn("LoadAchievements"))
			{
				callback(new IAchievement[0]);
				return;
			}
			callback(m_achievements.Values.Select(a => (IAchievement)new BaseAchievementData(a)).ToArray());
		}

		/// <summary>
		/// Keeps the player's best score on the leaderboard.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!SignedIn("ReportScore"))
			{
				callback(false);
				return;
			}
			Dictionary<string, BaseScoreData> scores;
			if (!m_scores.TryGetValue(board, out scores))
			{
				scores = new Dictionary<string, BaseScoreData>();
				m_scores[board] = scores;
			}
			BaseScoreData best;
			if (!scores.TryGetValue(m_localUser.id, out best) || score > best.value)
			{
				scores[m_localUser.id] = new BaseScoreData(DateTime.UtcNow, score.ToString(), board, 0, m_localUser.id, score);
			}
			Log("score " + score + " reported to " + board + ".");
			callback(true);
		}

		/// <summary>
		/// The board's scores, best first, ranked from 1.
		/// </summary>
		public void LoadScores(string leaderboardId, Action<IScore[]> callback)
		{
			Dictionary<string, BaseScoreData> scores;
			if (!SignedIn("LoadScores") || !m_scores.TryGetValue(leaderboardId, out scores))
			{
				callback(new IScore[0]);
				return;
			}
			callback(scores.Values.OrderByDescending(s => s.value)
				.Select((s, i) => (IScore)new BaseScoreData(s.date, s.formattedValue, leaderboardId, i + 1, s.userID, s.value)).ToArray());
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGamesPlatform: shows the achievements: " + string.Join(", ", m_achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%")));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("PlayGamesPlatform: shows the leaderboards: " + string.Join(", ", m_scores.Select(b => b.Key + " " + string.Join("/", b.Value.Values.Select(s => s.userID + " " + s.value)))));
		}

		bool SignedIn(string call)
		{
			if (!m_localUser.authenticated)
			{
				Debug.LogError("PlayGamesPlatform: " + call + " needs the player signed in.");
			}
			return m_localUser.authenticated;
		}

		static void Log(string message)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("PlayGamesPlatform: " + message);
			}
		}
	}
}
