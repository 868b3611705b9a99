// Stand-in for the Unity engine's UnityEngine.SocialPlatforms.IAchievement: a player's progress on one achievement.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}
}
