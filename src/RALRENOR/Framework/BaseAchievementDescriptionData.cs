/*
 * A plain IAchievementDescription value holder. GetAchievementInfo returns it as a placeholder
 * when no id matches, with id "DEFAULT", 0 points, hidden set to true and fixed default texts.
 * Only id can be set after construction, and the other fields come from the constructors. No image
 * is stored, and reading image logs a message and gives null.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace RALRENOR.Framework
{
    public class BaseAchievementDescriptionData : IAchievementDescription
    {
        private int m_points = 0;
        private string m_achievedDescription = "Default complete";
        /// <summary>
        /// Defaults to hidden, so placeholders should not appear in visible achievement listings.
        /// </summary>
        private bool m_hidden = true;
        private string m_id = "DEFAULT";
        private string m_title = "DEFAULT";
        private string m_unachievedDescription = "Default not complete";


        public BaseAchievementDescriptionData()
        {

        }

        /// <summary>
        /// Copies the six stored values. There is no image to copy, and a null argument throws.
        /// </summary>
        public BaseAchievementDescriptionData(BaseAchievementDescriptionData myClone)
            :   this(myClone.achievedDescription,
                            myClone.hidden,
                            myClone.id,
                            myClone.points,
                            myClone.title,
                            myClone.unachievedDescription)
        {
            
        }

        /// <summary>
        /// The parameter order is achieved text, hidden, id, points, title, unachieved text, which
        /// differs from the field order above. Callers must follow this order, because several of
        /// the parameters are strings.
        /// </summary>
        public BaseAchievementDescriptionData(   string achievedDescriptionVal, bool hiddenVal,
                                                    string idVal, int pointsVal,
                                                    string titleVal, string unachievedDescriptionVal )
        {
            achievedDescription = achievedDescriptionVal;
            hidden = hiddenVal;
            id = idVal;
            points = pointsVal;
            title = titleVal;
            unachievedDescription = unachievedDescriptionVal;
        }

        #region IAchievementDescription Implementation

        public string achievedDescription
        {
            get { return m_achievedDescription; }
            private set { m_achievedDescription = value; }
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

        /// <summary>
        /// Every read logs a message and returns null, so any code that draws an icon from a
        /// placeholder receives null.
        /// </summary>
        public Texture2D image
        {
            get
            {
                Debug.Log("Trying to use a Texture from Default Achievement Description Data!");
                return null;
            }
        }

        public int points
        {
            get { return m_points; }
            private set { m_points = value; }
        }

        public string title
        {
            get { return m_title; }
            private set { m_title = value; }
        }

        public string unachievedDescription
        {
            get { return m_unachievedDescription; }
            private set { m_unachievedDescription = value; }
        }
        #endregion IAchievementDescription Implementation

        #region Misc

        public override string ToString()
        {
            // Leaves out image, which keeps ToString from writing the log message in that getter.
            return string.Format("[BaseAchievementDescriptionData: achievedDescription={0}, hidden={1}, id={2}, points={3}, title={4}, unachievedDescription={5}]", achievedDescription, hidden, id, points, title, unachievedDescription);
        }
        #endregion Misc
    }
}
