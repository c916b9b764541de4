/*
 * One team as parsed from or posted to the API; sort holds the local team number that TeamResponse
 * uses as an index.
 */
using System;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Team
    {
        /// <summary>
        /// index concept doesn't exist on the rails side, it's just the id of the team.  We need it to keep track of what team number this is
        /// rather than what the id of that model is in the database
        /// </summary>
        public int id;
        public string name;
        public int sort;
        public string created_at;
        public string updated_at;

        /// <summary>
        /// sort stays 0 when index is null, so new Team() and Team(name) both give sort 0.
        /// </summary>
        public Team(string name = null, int? index = null)
        {
            this.name = name;
            if (index != null)
            {
                this.sort = (int)index;
            }
        }
    }
}
