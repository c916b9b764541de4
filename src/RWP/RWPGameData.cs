/*
 * Saved settings and question list for the right/wrong/pass mode. A new instance defaults to five
 * teams and five scoring presets, and OnLoad installs a deserialized instance as the shared
 * Instance. SetQuestion moves currentQuestion forward to the next available question, while
 * GetNextQuestion looks ahead the same way without moving it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Backend;

namespace RWP
{
    [System.Serializable]
    public class RWPGameData : GeneralGameData, IQuestionSequenceData
    {
        [System.NonSerialized] private int _scoreSetLimit = 5;
        [System.NonSerialized] public int currentQuestion;

        /// <summary>
        /// Returns null, rather than throwing, when the shared instance is some other game-data
        /// type.
        /// </summary>
        public static new RWPGameData Instance
        {
            get
            {
                if (_instance is RWPGameData gameData)
                {
                    return gameData;
                }

                return null;
            }
            set
            {
                _instance = value;
                Instance._isLoading = false;
            }
        }

        public RWPGameData()
        {
            //Default config values.
            numberOfTeams = 5;
            GameType = GameTypes.RWP;
          
            ScoreSets = new List<global::RWPScoringPreset>();

            // Each preset gives 100 for right, -100 for wrong and 0 for pass, with a 10 second timer
            // and no wager. The name is set afterwards, producing Scoring Set 1 through Scoring Set
            // 5.
            for (var i = 0; i < _scoreSetLimit; ++i)
            {
                var newScoreClass = new global::RWPScoringPreset("Scoring Set", 100, -100, 0, 10, false);

                newScoreClass.name = "Scoring Set " + (i + 1);

                ScoreSets.Add(newScoreClass);
            }
        }
                
        #region Right-Wrong-Pass
        public List<QuestionSequence> Questions { get; set; }
        public int activeScoreSets = 5;
        public List<global::RWPScoringPreset> ScoreSets { get; set; }
     

        #endregion

        public override void OnLoad(object loadedObject)
        {
            // The loaded object replaces the shared instance before the base load logic runs.
            Instance = (RWPGameData) loadedObject;
            base.OnLoad(loadedObject);
        }

        public void ReorderQuestions()
        {
            // Sorts by each sequence's order in the game, so currentQuestion indexes refer to the
            // order after this call.
            Questions = Questions.OrderBy(x => x.CurrentSequenceOrderInGame).ToList();
        }

        /// <summary>
        /// With first set, index becomes 0; a negative index means the one after currentQuestion;
        /// any other index is used as given. Example: with currentQuestion 2 and five questions,
        /// where question 3 is unavailable and question 4 is available, the method returns question
        /// 4 and currentQuestion becomes 4.
        /// </summary>
        public QuestionSequence SetQuestion(bool first = false, int index = -1)
        {
            if (first)
            {
                index = 0;
            }
            else
            {
                if (index < 0)
                {
                    index = currentQuestion + 1;
                }
            }

            bool foundQuestion = true;

            while (foundQuestion)
            {
                if (index < Questions.Count)
                {
                    // currentQuestion is updated even for skipped questions. On a null result it
                    // is left at the last index examined, or unchanged if the start was already
                    // past the end.
                    currentQuestion = index;

                    if (Questions[currentQuestion].isAvailable)
                    {
                        return Questions[currentQuestion];
                    }
                    else
                    {
                        index++;
                    }
                }
                else
                {
                    foundQuestion = false;
                }
            }

            return null;
        }

        /// <summary>
        /// Peeks at the next available question after currentQuestion without changing it, and
        /// returns null when none remain.
        /// </summary>
        public QuestionSequence GetNextQuestion()
        {
            bool foundQuestion = true;
            int index = currentQuestion + 1;

            //Skip any question that is already used.
            while (foundQuestion)
            {
                if (index < Questions.Count)
                {
                    if (Questions[index].isAvailable)
                    {
                        return Questions[index];
                    }

                    index++;
                }
                else
                {
                    foundQuestion = false;
                }
            }

            return null;
        }
    }
}
