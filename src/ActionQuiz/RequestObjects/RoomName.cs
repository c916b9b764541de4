/*
 * Request body used to create a room, implementing IRoom through AccessCode. The constructor fills
 * every field, starts a new game at question 1 with answer_count 5, and stores game_type in
 * game_data.type.
 */
using ActionQuiz.ResponseObjects;

namespace ActionQuiz.RequestObjects
{
    [System.Serializable]
    public struct RoomName : IRoom
    {
        public bool random_teams;
        public string name;
        public string access_code;
        public bool collect_name;
        public bool collect_email;
        public bool collect_identification;
        public Team[] teams_attributes;
        public GameAttributes game_data;
        public string pointer_code;
        public string AccessCode{ get => access_code; set => access_code = value; }

        public RoomName(string access_code, string name, string game_type, bool random_teams, bool collect_name, bool collect_email, bool collect_identification, string pointer_code = null, string[] teamNames = null)
        {
            // game_data is created first because the lines below assign into it, and a struct
            // constructor must assign every field.
            game_data = new GameAttributes();
            game_data.question_no = 1;
            game_data.answer_count = 5;
            this.access_code = access_code;
            this.game_data.type = game_type;
            this.name = name;
            this.random_teams = random_teams;
            this.collect_name = collect_name;
            this.collect_email = collect_email;
            this.collect_identification = collect_identification;
            this.pointer_code = pointer_code;

            // Each name becomes a Team with only its name set, so every entry has sort 0; with no
            // names, teams_attributes stays null.
            if (teamNames != null)
            {
                teams_attributes = new Team[teamNames.Length];
                for (int i = 0; i < teamNames.Length; ++i)
                {
                    teams_attributes[i] = new Team(name: teamNames[i]);
                }
            }
            else
            {
                teams_attributes = null;
            }
        }
    }
}
