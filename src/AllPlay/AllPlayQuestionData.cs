/*
 * One question of an AllPlay game, made of one or more PDF pages in SequencePages that are shown
 * in order, with currentSlide tracking the page on screen. The slide cursor, the last-question
 * index and the score are excluded from serialization and start at their defaults after loading.
 */
using System;
using System.Collections.Generic;
using Backend;
using UnityEngine;

namespace AllPlay
{
    [Serializable]
    public class AllPlayQuestionData : QuestionData
    {
        public AllPlaySequenceType SequenceType { get; set; }
        public int AnswerCount { get; set; }
        public int CorrectAnswer { get; set; }

        public List<AllPlaySlideData> SequencePages { get; set; } //Use for multi-sequence questions
        
        
        [NonSerialized] public int currentSlide = 0;
        [NonSerialized] public int indexOfLastQuestion = 0;

        [NonSerialized]
        public float percentCorrect = -1;
    

        public AllPlayQuestionData(int defaultSequenceNumber, int answers = 0, int correct = 0, AllPlaySequenceType type = AllPlaySequenceType.None, bool used = true)
        {
            SequenceType = type;
            AnswerCount = answers;
            CorrectAnswer = correct;
            CurrentSequenceOrderInGame = defaultSequenceNumber;
            IsUsed = used;
            
            SequencePages = new List<AllPlaySlideData>();
        }

        /// <summary>
        /// Renders every page and records the index of the last Question or Survey page. For types
        /// [Info, Question, VideoInfo, Survey, Info], indexOfLastQuestion ends as 3, and it stays 0
        /// if there is none.
        /// </summary>
        public void SetSlideTextures()
        {
            for (int z = 0; z < SequencePages.Count; z++)
            {
                SequencePages[z].SetTexture();

                if (SequencePages[z].SequenceType == AllPlaySequenceType.Question ||
                    SequencePages[z].SequenceType == AllPlaySequenceType.Survey)
                {
                    indexOfLastQuestion = z;
                }
            }
        }


        public Texture2D GetCurrentSlideTexture()
        {
            return SequencePages[currentSlide].GetTexture();
        }

        /// <summary>
        /// A page whose height exceeds 1000 counts as a page with notes.
        /// </summary>
        public bool CurrentSlideNoteSlide()
        {
            if (GeneralGameData.Instance.ThisPDF.GetPageHeight(SequencePages[currentSlide].pageNumber) > 1000)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The index must lie within SequencePages; out-of-range values throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Texture2D GetSlideTextureAt(int index)
        {           
            return SequencePages[index].GetTexture();
        }

        public AllPlaySequenceType GetSlideTypeAt(int index)
        {
            return SequencePages[index].SequenceType;
        }

        public AllPlaySequenceType GetCurrentSlideType()
        {
            Debug.Log(currentSlide);
            return SequencePages[currentSlide].SequenceType;
        }

        /// <summary>
        /// Returns None when the current page is the last, so callers can detect the end of the
        /// sequence.
        /// </summary>
        public AllPlaySequenceType GetNextSlideType()
        {
            if(currentSlide < SequencePages.Count - 1)
            {
                return SequencePages[currentSlide+1].SequenceType;               
            }
            else
            {
                return AllPlaySequenceType.None;
            }          
        }
                        
    }
}
