/*
 * Wrapper whose AnswerInfos field receives the answer array once JsonHelper.Wrap adds that key.
 */
using System;
using UnityEngine;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Answers
    {
        public Answer[] AnswerInfos;
    }

}
