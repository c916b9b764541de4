/*
 * Request body for CreateTeam, sending only the team name and its sort number.
 */
using ActionQuiz.ResponseObjects;

namespace ActionQuiz.RequestObjects
{
    [System.Serializable]
    public struct TeamCreate
    {
        public string name;
        public int sort;

        public TeamCreate(int sort, string name = null)
        {
            this.name = name;
            this.sort = sort;
        }
    }
}
