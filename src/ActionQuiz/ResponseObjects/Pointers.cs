/*
 * Wrapper whose PointerInfos field receives the wrapped pointer array; Room also nests it as
 * room_pointers.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Pointers
    {
        public Pointer[] PointerInfos;
    }
}
