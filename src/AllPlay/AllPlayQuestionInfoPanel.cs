/*
 * Shows the host where the show is in its question list and what the current item is. Update polls
 * each frame while the Question state is active and calls UpdateQuestionInfo only when
 * AllPlayGameData's currentQuestion differs from the cached index; that method then rewrites all
 * four text fields from the singleton's data.
 */
using System.Linq;
using UnityEngine;
using TMPro;
using Play;

namespace AllPlay
{
    public class AllPlayQuestionInfoPanel : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI _questionField;

        [SerializeField]
        TextMeshProUGUI _typeField;

        [SerializeField]
        TextMeshProUGUI _answersField;

        [SerializeField]
        TextMeshProUGUI _correctField;

        /// <summary>
        /// Starts at -1 so that the first poll in the Question state refreshes the panel, unless
        /// currentQuestion is itself -1.
        /// </summary>
        int currentIndex = -1;

        public void UpdateQuestionInfo()
        {
            currentIndex = AllPlayGameData.Instance.currentQuestion;

            // The index is zero-based and the total counts only used questions, so currentQuestion
            // 2 with five used questions shows "3 of 5".
            string currentIndexString = (currentIndex + 1).ToString();
            int totalQuestionCount = AllPlayGameData.Instance.Questions.Where(x => x.IsUsed).Count();
            _questionField.text = string.Format("{0} of {1}", currentIndexString, totalQuestionCount.ToString());


            AllPlayQuestionData data = AllPlayGameData.Instance.GetQuestion(false);

            switch (data.SequenceType)
            {
                case AllPlaySequenceType.Question:
                    _typeField.text = "Quiz";
                    break;
                case AllPlaySequenceType.Survey:
                    _typeField.text = "Survey";
                    break;
                case AllPlaySequenceType.Info:
                    _typeField.text = "Info";
                    break;
                case AllPlaySequenceType.VideoInfo:
                    _typeField.text = "Video";
                    break;
                default:
                    _typeField.text = "Nothing";
                    break;
            }

            // Shows the stored count plus one, so AnswerCount 3 displays "4"; a value of -1 or
            // lower leaves the field blank.
            if (data.AnswerCount + 1 > 0)
                _answersField.text = (data.AnswerCount + 1).ToString();
            else
                _answersField.text = "";

            if (data.CorrectAnswer + 1 >= 0)
            {
                _correctField.text = Utility.IntToString(data.CorrectAnswer);
            }
            else
                _correctField.text = "";
        }

        private void Update()
        {
            if (StateManager.ContainsState(State.Question))
            {
                if (currentIndex != AllPlayGameData.Instance.currentQuestion)
                {
                    UpdateQuestionInfo();
                }
            }
        }
    }
}
