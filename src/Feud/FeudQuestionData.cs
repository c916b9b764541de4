/*
 * Serializable data for one feud question: answer scores, the index of the last answer slot in
 * use, and which slots are revealed. Textures, revealed flags and the revealed count are
 * NonSerialized, so they are not saved with the question; CheckDone decides from the scores and
 * the Active flag whether the question is finished.
 */
using System;
using UnityEngine;

namespace Feud
{
    [Serializable]
    public class FeudQuestionData : QuestionData
    {
        [NonSerialized] private readonly int maxAnswers = 8;
        private int questionIndex;
        private int[] answerScores;
        private int answerCount;
        private int pageNumber;

        public FeudQuestionData(int index)
        {
            QuestionIndex = index;
            AnswerScores = new int[maxAnswers];
            for (var i = 0; i < AnswerScores.Length; i++)
            {
                AnswerScores[i] = 0;
            }
            // AnswerCount holds the last used slot index, not a count: 8 slots give 7.
            AnswerCount = AnswerScores.Length - 1;
            PageNumber = index;
            Active = true;
        }

        public int QuestionIndex { get => questionIndex; set => questionIndex = value; }
        public int[] AnswerScores { get => answerScores; set => answerScores = value; }

        public int AnswerCount
        {
            get => answerCount;
            set
            {
                // Setting AnswerCount rebuilds AnswerRevealed with AnswerCount + 1 false entries,
                // so every change clears all revealed state.
                answerCount = value;
                AnswerRevealed = new bool[AnswerCount + 1];
                for (var i = 0; i <= answerCount; i++)
                {
                    AnswerRevealed[i] = false;
                }

            }
        }

        public int PageNumber { get => pageNumber; set => pageNumber = value; }

        [NonSerialized] private Texture2D questionTexture;

        public Texture2D ThisTexture { get=>thisTexture; set => thisTexture = value;}
        public Texture2D QuestionTexture {get=>questionTexture;set => questionTexture=value;}
        public Texture2D[] AnswerTextures { get => answerTextures; set => answerTextures=value;}

        public bool Active { get => active; set => active = value; }

        [NonSerialized] private Texture2D thisTexture;
        [NonSerialized] private Texture2D[] answerTextures;
        [NonSerialized] private bool[] answerRevealed;
        [NonSerialized] private int revealedCount;

        public bool[] AnswerRevealed { get => answerRevealed; set => answerRevealed = value; }

        public int RevealedCount { get => revealedCount; set => revealedCount = value; }

        private bool active = true;


        public override bool CheckDone()
        {
            var revealedCount = 0;
            var thisDone = false;

            // Counts slots 0 through AnswerCount with a nonzero score in a local variable; the
            // RevealedCount property is not touched.
            for (var i = 0; i <= AnswerCount; i++)
            {
                if (AnswerScores[i] != 0)
                    revealedCount++;
            }

            // Done when every used slot has a nonzero score or the question is inactive; with
            // AnswerCount 7, all 8 scores must be nonzero.
            if (revealedCount > AnswerCount || !Active)
            {
                thisDone = true;
            }
            else
            {
                thisDone=false;
            }

            return thisDone;
        }

    }
}
