/*
 * Serializable game data for the categories mode, adding to GeneralGameData a 5 by 5 question grid
 * indexed [question, category], per-column point values, category names and board layout options.
 */
using System;
using UnityEngine;
using Feud;

namespace Categories
{
    [Serializable]
    public class JeoGameData : GeneralGameData
    {
        public int[] columnScores = {100, 200, 300, 400, 500};

        public int activeTeam;
        public int currentButtonX, currentButtonY;
        private JeoQuestionData[,] _questions = new JeoQuestionData[5, 5];
        public string[] categoryNames = {"", "", "", "", ""};
        public string finalCategoryName = "";

        public GameObject[] BoardButtons;
        public int currentRows = 5, currentColumns = 5;
        public bool verticalBoard;
        public bool strictRingIns = true;

        public JeoGameData()
        {
            numberOfTeams = 5;
            // Every new instance sets the read timer to -1.
            _timers[(int)JeoTimers.read] = -1;
            GameType = GameTypes.Jeopardy;
        }

        public static new JeoGameData Instance
        {
            get
            {
                // The shared instance lives in the base class, so this returns null when the
                // current instance is another game type.
                if (_instance is JeoGameData) return (JeoGameData) _instance;
                return null;
            }

            set
            {
                _instance = value;
                // Assigning a new instance also clears the base loading flag.
                Instance._isLoading = false;
            }
        }

        public JeoQuestionData[,] Questions
        {
            get => _questions;
            set => _questions = value;
        }
    }
}
