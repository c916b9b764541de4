/*
 * A room as parsed from the API and sent back on update. It carries both teams and
 * teams_attributes, and nests game_data and room_pointers as objects.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Room
    {
        public string name;
        public string access_code;
        public string started_at;
        public string ended_at;
        public string created_at;
        public string updated_at;

        public bool destroy_answers;
        public string url;
        public bool random_teams;
        public bool collect_name;
        public bool collect_email;
        public bool collect_identification;
        public Team[] teams_attributes;
        public GameAttributes game_data;
        public Team[] teams;
        public Pointers room_pointers;
    }
}
