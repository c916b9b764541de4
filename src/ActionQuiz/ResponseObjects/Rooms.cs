/*
 * Wrapper whose RoomInfos field receives the wrapped room array.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Rooms
    {
        public Room[] RoomInfos;
    }
}
