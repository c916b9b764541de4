/*
 * One room pointer parsed from the API, with fields matching its JSON keys; organization_id is
 * kept as a string.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Pointer
    {
        public string pointer_code;
        public int id;
        public string room_access_code;
        public string organization_id;
        public string created_at;
        public string updated_at;
        public string url;
    }
}
