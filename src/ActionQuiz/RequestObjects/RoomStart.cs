/*
 * A smaller room request body holding the access code, start time and collection flags,
 * implementing IRoom through AccessCode.
 */
using ActionQuiz.ResponseObjects;

namespace ActionQuiz.RequestObjects
{
    [System.Serializable]
    public struct RoomStart : IRoom
    {
        public bool random_teams;
        public string access_code;
        public string started_at;
        public bool collect_name;
        public bool collect_email;
        /// <summary>
        /// AccessCode reads and writes the access_code field directly, so the property and the
        /// serialized field always match.
        /// </summary>
        public string AccessCode { get => access_code; set => access_code = value; }

        public RoomStart(string access_code, string started_at, bool random_teams, bool collect_name, bool collect_email)
        {
            this.access_code = access_code;
            this.started_at = started_at;
            this.random_teams = random_teams;
            this.collect_name = collect_name;
            this.collect_email = collect_email;
        }
    }
}
