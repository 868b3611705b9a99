using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace RALRENOR.Framework
{
	/// <summary>
	/// Achievements and leaderboards are looked up by string name. Callers should check the Has
	/// methods before the Get methods, since local data may not have arrived yet.
	/// </summary>
	public interface IGameCenterPlayStoreService
	{
		/// <summary>
		/// These events let listeners reread data through the accessors below after a refresh
		/// completes.
		/// </summary>
		event Action AchievementDataUpdatedEvent;
		event Action LeaderboardDataUpdatedEvent;

		/*sets up the unity Social class with the
		 * required GameCenter or Google Play SocialPlatform*/
		void Init();

		/*Authenticates the user.  The callback is populated with whether 
		 * the authentication was successful or not.*/
		void Authenticate(Action<bool> callback);
		/// <summary>
		/// Read this before reporting progress or scores, since both go to the platform for the
		/// signed-in user.
		/// </summary>
		bool IsAuthenticated { get; }

		//Accessor Methods for Data
		/*checks if the achievement definiton is located*/
		bool HasAchievementInfo(string name);
		/*Returns the Achievement Definition*/
		IAchievementDescription GetAchievementInfo(string name);
		/*Returns all achievement descriptions*/
		IAchievementDescription[] GetAllAchievementInfo();
		/*Checks if the user achievement progress data is available*/
		bool HasAchievementData(string name);
		/*Returns the local user achievement data*/
		IAchievement GetAchievementData(string name);
		/*Returns all user achievement data active*/
		IAchievement[] GetAllAchievementData();
		/*sets the progress in an achievement on GameCenter and on local data*/
		void SetAchievementProgress(string name, double percentDone);
		/*Gets the % achievement progress by a user*/
		double GetAchievementProgress(string name);
		/*Aasks refreshes local achievement data from GameCenter*/
		void RefreshAchievementList();

		/*Invokes a manual refresh of the Leaderboards with a specific 
		 * list of leaderboards to refresh with. An empty array or null value
		 * refreshes all declared leaderboards*/
		void RefreshLeaderboardList(string[] leaderboardIds);

		/*Checks if local score data is avaialble for a particular leaderboard*/
		bool HasLeaderboardDataLocally(string name);

		/*Displays the internal default platform leaderboard UI*/
		void ShowDefaultLeaderBoardUI();

		/*Displays the internal default platform achievement UI*/
		void ShowDefaultAchievementUI();

		/*releases the score data to the GameCenter/GooglePlusPlay leaderboard system */
		void ReportScore(string leaderboardName, long newScore);

		/* Gets the current user score in the leaderboard*/
		IScore GetCurrentPlayerScore(string leaderboardName);
		/*returns the scores in a leaderboard*/
		IScore[] GetAllScores(string leaderboardName);
		/*Returns the current User*/
		string CurrentuserId { get; }

		/// <summary>
		/// Debug hooks that set leaderboard and achievement data directly from the given lists.
		/// </summary>
		void ForceDebugLeaderboardData (string leaderboardName, List<BaseScoreData> scores);
		void ForceDebugAchievementData (List<BaseAchievementDescriptionData> achievementDescList,  List<BaseAchievementData> achievementUserDataList);
	};
}
