/*
 * Holds AllPlay-specific settings and the ordered question list on top of the shared game data,
 * and moves a cursor through that list during play. SetQuestion advances the cursor past
 * unavailable questions, while GetQuestion only peeks. Reordering either moves one question and
 * renumbers all of them, or sorts by the stored order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Backend;
using Paroxe.PdfRenderer;
using Soundboard;

namespace AllPlay
{
    [Serializable]
    public class AllPlayGameData : GeneralGameData
    {
        public AllPlayScoreBoard scoreBoardOption;
        public AllPlayBuildOption questionBuildOption = AllPlayBuildOption.Individual;

        public bool teamChoice = true;

        public bool pollMusicEnabled = true;

        public string musicSelection;

        [NonSerialized]
        public int currentQuestion = 0;

        public List<AllPlayQuestionData> Questions { get; set; }

        /// <summary>
        /// Returns null when the shared instance is some other game type, so callers must know an
        /// AllPlay game is loaded. Setting it also clears the loading flag on the new instance.
        /// </summary>
        public new static AllPlayGameData Instance
        {
            get
            {
                if (_instance is AllPlayGameData)
                    return (AllPlayGameData)_instance;
                return null;
            }

            set
            {
                _instance = value;
                Instance._isLoading = false;
            }
        }
        
        public AllPlayGameData()
        {
            // Defaults for a new game: five teams and five timer values.
            numberOfTeams = 5;
            GameType = GameTypes.AllPlay;
            this._timers = new int [] {10, 10, 10, 20, 60};
        }

        /// <summary>
        /// Indices at or past the count are logged and ignored. Moving 4 to 1 in [a,b,c,d,e] gives
        /// [a,e,b,c,d], after which every question's order is rewritten to match its index.
        /// </summary>
        public void MoveSequenceAndSort(int oldIndex, int newIndex)
        {
            if (oldIndex >= Questions.Count || newIndex >= Questions.Count)
            {
                Debug.LogFormat("Invalid move, cannot move {0} to {1}, current question count is {2}", oldIndex, newIndex, Questions.Count);
                return;
            }
            
            AllPlayQuestionData movedQuestion = Questions[oldIndex];
            Questions.RemoveAt(oldIndex);
            Questions.Insert(newIndex, movedQuestion);

            for (int i= 0; i <Questions.Count; i++)
            {
                Questions[i].CurrentSequenceOrderInGame = i;
            }
        }

        public override void OnLoad(object loadedObject)
        {
            // The loaded object becomes the shared instance before the base handler runs.
            Instance = (AllPlayGameData)loadedObject;

            base.OnLoad(loadedObject);
        }
        

        /// <summary>
        /// first restarts at 0, and a negative index means the one after currentQuestion. The
        /// cursor moves onto every question it inspects: with currentQuestion 2 and question 3
        /// unavailable, question 4 is returned and currentQuestion becomes 4. If none remains, null
        /// is returned and the cursor stays on the last index inspected, or is unchanged if none
        /// was.
        /// </summary>
        public AllPlayQuestionData SetQuestion(bool first = false, int index = -1)
        {
            if(first)
            {
                index = 0;
            }
            else if (index < 0)
            {
                index = currentQuestion+1;
            }
                       
            bool searching = true;

            while (searching)
            {

                if (index < Questions.Count)
                {
                    currentQuestion = index;

                    if (Questions[currentQuestion].isAvailable)
                    {
                        return Questions[currentQuestion];
                    }
                    else
                    {
                        ++index;
                    }
                }
                else
                {
                    searching = false;
                }
            }

            return null;
        }


        /// <summary>
        /// Without next, returns the question at the cursor; with next, finds the following
        /// available one without moving the cursor, and returns null past the end.
        /// </summary>
        public AllPlayQuestionData GetQuestion(bool next = false)
        {
            if(!next)
            {
                return Questions[currentQuestion];
            }
            else
            {
                bool searching = true;
                int index = currentQuestion+1;

                while(searching)
                {
                    if(index < Questions.Count)
                    {
                        if(Questions[index].isAvailable)
                        {
                            return Questions[index];
                        }
                        index++;
                    }
                    else
                    {
                        searching = false;
                    }
                }

            }
            return null;
        }

        public void ReorderQuestions()
        {
            // Rebuilds the list sorted by stored order; ties keep their previous relative order.
            Questions = Questions.OrderBy(x => x.CurrentSequenceOrderInGame).ToList();
        }
    }     
}
