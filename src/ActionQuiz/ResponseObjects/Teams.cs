/*
 * Wrapper holding a TeamInfos array of Team for a wrapped team list.
 */
using System;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class Teams
    {
        public Team[] TeamInfos;
    }
}
