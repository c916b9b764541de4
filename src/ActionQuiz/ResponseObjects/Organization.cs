/*
 * Organization data nested inside a User and filled by JsonUtility from auth responses; field
 * names match the JSON keys.
 */
using ActionQuiz.ResponseObjects;



namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Organization
    {
        public int id;
        public string name;
        public string created_at;
        public string updated_at;
        public int owner_id;
        public string registration_code;
        public int user_count;
        public string expires_at;
        public string license_type;
    }
}
