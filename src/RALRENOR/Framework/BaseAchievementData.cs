/*
 * A plain IAchievement value holder. GetAchievementData returns it as a placeholder when no cached
 * entry matches, with id "DEFAULT", 0 percent and both completed and hidden set to true. Only id
 * and percentCompleted can be changed after construction. ReportProgress updates the object itself
 * and contacts no service.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace RALRENOR.Framework
{
    public class BaseAchievementData : IAchievement
    {
        private double m_percentCompleted = 0.0f;
        /// <summary>
        /// The default is true even though progress starts at 0, so a placeholder reads as
        /// completed.
        /// </summary>
        private bool m_completed = true;
        private bool m_hidden = true;
        private string m_id = "DEFAULT";
        /// <summary>
        /// Stamped with the UTC time at which the object is constructed.
        /// </summary>
        private System.DateTime m_lastReportedDate = System.DateTime.UtcNow;

        public BaseAchievementData()
        {

        }

        /// <summary>
        /// Copies all five values through the full constructor, so a null argument throws.
        /// </summary>
        public BaseAchievementData(BaseAchievementData myClone)
            :   this(    myClone.completed,
                            myClone.hidden,
                            myClone.id,
                            myClone.lastReportedDate,
                            myClone.percentCompleted)
        {
            
        }

        public BaseAchievementData(   bool completedVal, bool hiddenVal,
                                    string idVal, System.DateTime lastReportedDateVal,
                                    double percentCompletedVal )
        {
            completed = completedVal;
            hidden = hiddenVal;
            id = idVal;
            lastReportedDate = lastReportedDateVal;
            percentCompleted = percentCompletedVal;
        }

        #region IAchievement Implementation

        public bool completed
        {
            get { return m_completed; }
            private set { m_completed = value; }
        }

        public bool hidden
        {
            get { return m_hidden; }
            private set { m_hidden = value; }
        }

        public string id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public System.DateTime lastReportedDate
        {
            get { return m_lastReportedDate; }
            private set { m_lastReportedDate = value; }
        }

        public double percentCompleted
        {
            get { return m_percentCompleted; }
            set { m_percentCompleted = value;}
        }

        public void ReportProgress(System.Action<bool> callback)
        {
            // This can only set completed to true, never clear it. For example, 99.9 leaves the
            // flag as it was, while 100 or more sets it.
            if (percentCompleted >= 100)
            {
                completed = true;
            }

            lastReportedDate = System.DateTime.UtcNow;

            // The callback always receives true, synchronously, and a null callback throws.
            callback(true);
        }

        #endregion IAchievement Implementation

        #region Misc
        public override string ToString()
        {
            return string.Format("[BaseAchievementData: completed={0}, hidden={1}, id={2}, lastReportedDate={3}, percentCompleted={4}]", completed, hidden, id, lastReportedDate, percentCompleted);
        }
        #endregion Misc
    }
}
