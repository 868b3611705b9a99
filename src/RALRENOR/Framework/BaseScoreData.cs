/*
 * A plain IScore value holder. GetCurrentPlayerScore uses it to stand in for the local user's
 * missing entry, with formatted value "0", rank 0 and value 0. The defaults are empty strings,
 * zero numbers and the UTC time of construction. Only leaderboardID and value can be changed after
 * construction. ReportScore only refreshes formattedValue locally and sends nothing anywhere.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

namespace RALRENOR.Framework
{
    public class BaseScoreData : IScore
    {
        private int m_rank = 0;
        private long m_value = 0;
        private DateTime m_date = System.DateTime.UtcNow;
        private string m_formattedValue = string.Empty;
        private string m_leaderboardID = string.Empty;
        private string m_userID = string.Empty;

        public BaseScoreData()
        {

        }

        /// <summary>
        /// Copies all six values through the full constructor, so a null argument throws.
        /// </summary>
        public BaseScoreData(BaseScoreData myClone)
            :   this(    myClone.date,
                            myClone.formattedValue,
                            myClone.leaderboardID,
                            myClone.rank,
                            myClone.userID,
                            myClone.value )
        {
        }

        /// <summary>
        /// The parameter order is date, formatted value, leaderboard id, rank, user id, value.
        /// GetCurrentPlayerScore passes rank 0 and value 0 in the fourth and sixth positions.
        /// </summary>
        public BaseScoreData(DateTime dateVal, string formattedValueVal,
                                string leaderboardIDVal, int rankVal,
                                string userIDVal, long valueVal )
        {
            date = dateVal;
            formattedValue = formattedValueVal;
            leaderboardID = leaderboardIDVal;
            rank = rankVal;
            userID = userIDVal;
            value = valueVal;
        }

        #region IScore implementation

        public DateTime date
        {
            get { return m_date; }
            private set { m_date = value; }
        }

        public string formattedValue
        {
            get { return m_formattedValue; }
            private set { m_formattedValue = value; }
        }

        public string leaderboardID
        {
            get { return m_leaderboardID; }
            set { m_leaderboardID = value; }
        }

        public int rank
        {
            get { return m_rank; }
            private set { m_rank = value; }
        }

        public string userID
        {
            get { return m_userID; }
            private set { m_userID = value; }
        }

        public long value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public void ReportScore(System.Action<bool> callback)
        {
            // formattedValue does not follow the value setter and only catches up here. For
            // example, after value is set to 1500 it stays at its old text until ReportScore turns
            // it into "1500".
            formattedValue = value.ToString();
            // The callback always receives true, synchronously, and a null callback throws.
            callback(true);
        }

        #endregion

        #region Misc
        public override string ToString()
        {
            return string.Format("[BaseScoreData: date={0}, formattedValue={1}, leaderboardID={2}, rank={3}, userID={4}, value={5}]", date, formattedValue, leaderboardID, rank, userID, value);
        }

        #endregion Misc
    }
}
