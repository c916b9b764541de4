/*
 * Builds the backend editing panel for a single question: it numbers the question dropdown, sizes
 * the preview image, toggles whether the question is used, and reorders the question within the
 * game. Reordering moves the question's preview square in the preview holder's hierarchy, then
 * copies every preview's sibling index back onto the question at the same list position.
 */
using TMPro;
using UnityEngine;

namespace AllPlay
{
    public class AllPlayBackendReplacePanel : BackendReplacePanel
    {
        [SerializeField] private Vector2 withNoteSize;
        [SerializeField] private Vector2 withoutNoteSize;

        public override void SetupGameSpecificPanel()
        {
            // Appends one option per question, labelled from 1 rather than 0, so option index i
            // stands for question i.
            for(int i=0; i < AllPlayGameData.Instance.Questions.Count; i++) //not the best way to set option data but...whatever
            {
                var data = new TMP_Dropdown.OptionData();
                data.text = (i+1).ToString();
                questionDropDown.options.Add(data);
            }

            // Only the first question's note state picks the image size, and this indexing needs
            // at least one question.
            if (AllPlayGameData.Instance.Questions[0].CurrentSlideNoteSlide())
                questionImage.rectTransform.sizeDelta = withNoteSize;
            else
                questionImage.rectTransform.sizeDelta = withoutNoteSize;
        }

        public override void ToggleQuestionEnabled(bool toggle)
        {
            // The toggle's meaning is inverted: passing true marks the question as unused, which
            // then hides its preview button.
            ThisQuestionData.IsUsed = !toggle;

            if (ThisQuestionData.IsUsed)
                previewButton.Hidden = false;
            else
                previewButton.Hidden = true;
        }

        public override void FinishEdit()
        {
            previewButton.Done = ThisQuestionData.CheckDone();

            // Runs after the done flag is refreshed, so the manager's check sees this question's
            // new state.
            Backend.BackendManager.Instance.CheckQuestions();

            gameObject.SetActive(false);
        }

        public void ChangeQuestionNumber(int questionNumber)
        {
            int currentQuestionNumber = ThisQuestionData.CurrentSequenceOrderInGame;

            if (currentQuestionNumber == questionNumber)
                return;

            // Moving child 0 to index 2 among four squares shifts the former children 1 and 2 down
            // to 0 and 1.
            Backend.BackendManager.Instance.boardSquaresPreviewHolder.transform.GetChild(currentQuestionNumber).SetSiblingIndex(questionNumber);

            // Assumes boardSquaresPreviews[i] belongs to Questions[i]; each order is re-read
            // because one move shifts several siblings.
            for (int i = 0; i < AllPlayGameData.Instance.Questions.Count; i++)
                AllPlayGameData.Instance.Questions[i].CurrentSequenceOrderInGame = Backend.BackendManager.Instance.boardSquaresPreviews[i].transform.GetSiblingIndex();
        }
    }
}
