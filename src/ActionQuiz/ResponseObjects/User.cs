/*
 * The signed-in user parsed from auth responses; api_token is the value SignIn saves to
 * PlayerPrefs.
 */
using System;
using ActionQuiz.ResponseObjects;



namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class User
    {
        public int id;
        public string email;
        public string created_at;
        public string updated_at;
        public bool admin;
        public int organization_id;
        public Organization organization;
        public string api_token;
    }
}
