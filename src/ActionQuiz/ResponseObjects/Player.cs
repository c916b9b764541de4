/*
 * One player record from a room's players list, with fields matching the API's JSON keys.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Player
    {
        public int id;
        public string name;
        public string created_at;
        public string updated_at;
        public string team_name;
        public string room_access_code;
        public string email;
    }
}
