/*
 * Wraps the Google Play Games platform behind IGameCenterPlayStoreService and keeps local caches
 * of achievement descriptions, achievement progress and score arrays for each leaderboard. Init
 * configures and activates the platform, and every other call goes through
 * PlayGamesPlatform.Instance. A successful Authenticate, SetAchievementProgress or ReportScore
 * starts a reload of the affected cache, and AchievementDataUpdatedEvent or
 * LeaderboardDataUpdatedEvent is raised when that reload finishes. The query methods read only the
 * caches, so until a refresh has completed they return defaults, placeholders or empty arrays. The
 * debug-forcing methods only log an error here.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace RALRENOR.Framework
{
    public class AndroidGameCenterPlayStoreService : MonoBehaviour, IGameCenterPlayStoreService
    {
        /// <summary>
        /// Replaced as a whole by RefreshAchievementList. It starts as an empty array so that
        /// lookups before the first load fall through to their defaults instead of failing.
        /// </summary>
        private IAchievementDescription[] m_achievementInfoList = new IAchievementDescription[0];
        /// <summary>
        /// Holds the player's progress for each achievement and is replaced in the second stage of
        /// RefreshAchievementList, after the descriptions.
        /// </summary>
        private IAchievement[] m_achievementData = new IAchievement[0];
        /// <summary>
        /// Keyed by leaderboard id. RefreshLeaderboardList adds or overwrites an entry for each id,
        /// and no code here removes entries.
        /// </summary>
        private Dictionary<string,IScore[]> m_leaderboardList = new Dictionary<string, IScore[]>();

        public void Init()
        {
            // Builds a configuration with the builder's default settings.
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
            // Activate registers Play Games as Unity's active social platform.
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        public void Authenticate(System.Action<bool> callback)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(
                (bool success) =>
                {
                    // The caller learns the outcome before the achievement reload has even
                    // started, so the caches can still be empty at this point. Code that needs
                    // achievement data should wait for AchievementDataUpdatedEvent.
                    callback(success);

                    if(success)
                    {
                        RefreshAchievementList();
                    }
                });
        }

        public bool IsAuthenticated
        {
            // Read live from the platform's local user on each access, not from any cached state.
            get { return GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated; }
        }

        /// <summary>
        /// Raised after both achievement arrays have been replaced by RefreshAchievementList.
        /// </summary>
        public event System.Action AchievementDataUpdatedEvent;
        /// <summary>
        /// Raised once for each RefreshLeaderboardList batch, when the pending-load counter falls
        /// back to zero.
        /// </summary>
        public event System.Action LeaderboardDataUpdatedEvent;

        #region Achievement methods
        //------------------------
        //   Achievement Methods
        //------------------------

        public bool HasAchievementInfo(string name)
        {
            if(m_achievementInfoList.Length > 0)
            {
                foreach(IAchievementDescription desc in m_achievementInfoList)
                {
                    // Ids are compared with exact, case-sensitive string equality, and the first
                    // match is returned.
                    if(desc.id == name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public IAchievementDescription GetAchievementInfo(string name)
        {
            if(m_achievementInfoList.Length > 0)
            {
                foreach(IAchievementDescription desc in m_achievementInfoList)
                {
                    if(desc.id == name)
                    {
                        return desc;
                    }
                }
            }

            // A missing id yields a new placeholder with id "DEFAULT" rather than null, so
            // HasAchievementInfo is the way to tell whether the entry is really absent.
            return new BaseAchievementDescriptionData();
        }

        public IAchievementDescription[] GetAllAchievementInfo()
        {
            // Returns the cached array itself. A later refresh assigns a new array to the field,
            // so an array returned earlier keeps the old data.
            return m_achievementInfoList;
        }

        public bool HasAchievementData(string name)
        {
            if(m_achievementData.Length > 0)
            {
                foreach(IAchievement desc in m_achievementData)
                {
                    if(desc.id == name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public IAchievement GetAchievementData(string name)
        {
            if(m_achievementData.Length > 0)
            {
                foreach(IAchievement desc in m_achievementData)
                {
                    if(desc.id == name)
                    {
                        return desc;
                    }
                }
            }

            // The placeholder reports completed and hidden as true with 0 percent, so callers
            // should check HasAchievementData before trusting its completed flag.
            return new BaseAchievementData();
        }

        public IAchievement[] GetAllAchievementData()
        {
            return m_achievementData;
        }

        public void SetAchievementProgress(string name, double percentDone)
        {
            // On success the whole achievement list is reloaded in two platform loads instead of
            // patching the one cached entry.
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(name, percentDone, 
                (bool success) =>                
                {
                    if (success)
                    {
                        RefreshAchievementList();
                    }
                    else
                    {
                        // On failure the error is only logged and the caches stay as they were.
                        Debug.LogError(GetType() + "::SetAchievementProgress("+name+", "+percentDone+") - reported an error.");
                    }
                });
        }

        public double GetAchievementProgress(string name)
        {
            if(m_achievementData.Length > 0)
            {
                foreach (IAchievement data in m_achievementData)
                {
                    if(data.id == name)
                    {
                        // Gives the value from the last completed refresh, which can lag behind a
                        // report whose reload is still in flight.
                        return data.percentCompleted;
                    }
                }
            }
            // An unknown id, or an empty cache, gives 0.
            return 0.0D;
        }

        public void RefreshAchievementList()
        {
            // Descriptions are loaded first, then progress, and the event fires only in the second
            // callback. Between the two callbacks the new descriptions sit beside the old progress
            // data.
            GooglePlayGames.PlayGamesPlatform.Instance.LoadAchievementDescriptions(
                (IAchievementDescription[] achievementInfoList) =>
                {
                    m_achievementInfoList = achievementInfoList;
                    GooglePlayGames.PlayGamesPlatform.Instance.LoadAchievements(
                        (IAchievement[] achievementCurrentList) =>
                        {
                            m_achievementData = achievementCurrentList;

                            // The check is needed because an event with no subscribers is null.
                            if(AchievementDataUpdatedEvent != null)
                            {
                                AchievementDataUpdatedEvent();
                            }

                        });
                });
        }

        #endregion Achievement methods
        
        #region Leaderboard methods
        //------------------------
        //   Leaderboard Methods
        //------------------------
        
        public void RefreshLeaderboardList(string[] leaderboardIds)
        {
            // A null or empty id array starts no load and raises no event.
            if(leaderboardIds != null && leaderboardIds.Length > 0)
            {
                // One counter is shared by every callback in this batch and counts the loads still
                // pending. For example, with three ids it climbs to 3 as the requests go out, each
                // callback lowers it, and only the third callback to return raises the event.
                int activeCalls = 0;


                for(int i=0; i<leaderboardIds.Length; i++)
                {
                    activeCalls ++;

                    // Copied into a local variable so each closure captures its own id. A C#
                    // for-loop variable is shared across iterations, so capturing i would not give
                    // each closure its own value.
                    string leaderboardId = leaderboardIds[i];

                    GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(leaderboardId,
                        (IScore[] scores) =>
                        {
                            // If an id appears twice in one batch, both loads count toward the
                            // counter and the later callback's scores win.
                            if(m_leaderboardList.ContainsKey(leaderboardId))
                            {
                                m_leaderboardList[leaderboardId] = scores;
                            }
                            else
                            {
                                m_leaderboardList.Add(leaderboardId, scores);
                            }

                            activeCalls --;

                            if(activeCalls == 0)
                            {
                                if(LeaderboardDataUpdatedEvent != null)
                                {
                                    LeaderboardDataUpdatedEvent();
                                }
                            }
                        });
                }
            }
        }
        
        public bool HasLeaderboardDataLocally(string name)
        {
            // True once any load has returned for this id, even if it returned an empty array.
            if (m_leaderboardList.ContainsKey(name))
                return true;
            
            return false;
        }

        public void ShowDefaultLeaderBoardUI()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }

        public void ShowDefaultAchievementUI()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
        }

        public void ReportScore(string leaderboardName, long newScore)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(newScore, leaderboardName,
                (bool success) =>
                {
                    if(success)
                    {
                        // Only the reported leaderboard is reloaded, and
                        // LeaderboardDataUpdatedEvent fires when that single load returns.
                        RefreshLeaderboardList(new string[] { leaderboardName });
                    }
                    else
                    {
                        Debug.LogError(GetType()+"::ReportScore(" + leaderboardName + ", " + newScore + ") - reported an error.");
                    }
                });
        }

        public IScore GetCurrentPlayerScore(string leaderboardName)
        {
            // A linear scan of the cached scores that matches the local user's id against each
            // entry's userID.
            if (m_leaderboardList.ContainsKey(leaderboardName) && m_leaderboardList[leaderboardName].Length > 0)
            {
                for(int i=0; i<m_leaderboardList[leaderboardName].Length; i++)
                {
                    if(m_leaderboardList[leaderboardName][i].userID == GooglePlayGames.PlayGamesPlatform.Instance.localUser.id)
                    {
                        return m_leaderboardList[leaderboardName][i];
                    }
                }
                
            }
            
            // Just fake that there is a fake score in leaderboard for the current user.
            return new BaseScoreData(System.DateTime.UtcNow, "0", leaderboardName, 0, GooglePlayGames.PlayGamesPlatform.Instance.localUser.id, 0);
        }

        public IScore[] GetAllScores(string leaderboardName)
        {
            if (m_leaderboardList.ContainsKey(leaderboardName))
            {
                // Returns the cached array itself, not a copy.
                return m_leaderboardList[leaderboardName];
            }
            // An unknown id gets a new empty array on every call, so the result is never null.
            return new IScore[0];            
        }
        
        public string CurrentuserId
        {
            get
            {
                // Read live from the platform on every access.
                return GooglePlayGames.PlayGamesPlatform.Instance.localUser.id;
            }
        }        

        #endregion Leaderboard methods

        #region Only called during Fake Service
        public void ForceDebugLeaderboardData(string leaderboardName, List<BaseScoreData> scores)
        {
            // Here the call only logs an error, and the caches are left unchanged.
            Debug.LogError(GetType() + "::ForceDebugLeaderboardData() - this function is only supported when Fake service in use.");
        }

        public void ForceDebugAchievementData(List<BaseAchievementDescriptionData> achievementDescList, List<BaseAchievementData> achievementUserDataList)
        {
            Debug.LogError(GetType() + "::ForceDebugAchievementData() - this function is only supported when Fake service in use.");
        }

        #endregion Only called during Fake Service
    }
}
