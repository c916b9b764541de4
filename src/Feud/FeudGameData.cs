/*
 * Holds the Feud game's question list as serializable game data. It sets two teams and the Feud
 * game type when constructed, and exposes the shared base instance typed as FeudGameData.
 */
using UnityEngine;
using System;

namespace Feud
{
    [Serializable]
    public class FeudGameData : GeneralGameData
    {
        private FeudQuestionData[] questions;

        public FeudGameData() : base()
        {
            numberOfTeams = 2;
            GameType = GameTypes.Feud;
        }
        /// <summary>
        /// Returns null when the shared instance holds another game's data rather than Feud data.
        /// </summary>
        public new static FeudGameData Instance
        {
            get
            {
                if (_instance is FeudGameData)
                    return _instance as FeudGameData;
                else
                    return null;
            }
            set
            {
                _instance = value;
                Instance._isLoading = false;
            }
        }
        public FeudQuestionData[] Questions
        {
            get { return questions; }
            set { questions = value; }
        }
    }
}
