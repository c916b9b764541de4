/*
 * Wrapper whose PlayerInfos field receives the wrapped players array.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Players
    {
        public Player[] PlayerInfos;
    }

}
