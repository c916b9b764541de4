/*
 * Holds one answer from a room's answer list, with field names matching the JSON keys; the
 * constructor sets only question and choice.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Answer
    {
        public string room_access_code;
        public int player_id;
        public string choice;
        public int question_no;
        public string created_at;
        public string updated_at;
        public string player_name;

        public Answer(int thisQuestion, string thisChoice = null)
        {
            question_no = thisQuestion;
            choice = thisChoice;
        }
    }
}
