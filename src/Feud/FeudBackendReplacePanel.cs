/*
 * Edits one Feud question in the backend. SetupPanel binds a FeudQuestionData, fills the number
 * dropdown and shows the panel. FinishEdit records whether the question is done and closes the
 * panel. The two push and pop SlideDetailPanel on the StateManager, so each open should be matched
 * by a finish. Changing a question's number reorders the board square previews and then copies
 * their sibling order back into every question's index in FeudGameData.
 */
using UnityEngine;
using Backend;
using TMPro;
using System;

namespace Feud
{
    public class FeudBackendReplacePanel : BackendReplacePanel
    {
        public int activeAnswer;
        public int answersOnQuestion = 0;
        public RectOffset[] paddingValues;
        public Vector2[] spacingValues;


        private FeudQuestionData _thisQuestionData;
        public FeudQuestionData ThisQuestionData
        {
            get { return _thisQuestionData; }
            set { _thisQuestionData = value; }
        }
        /// <summary>
        /// The dropdown options are rebuilt on each call and labelled 1 to the question count, so
        /// with 5 questions the labels are 1 to 5 and a QuestionIndex of 0 selects the label "1".
        /// </summary>
        public void SetupPanel(FeudQuestionData data)
        {
            ThisQuestionData = data;
            Debug.Log(ThisQuestionData);

            questionDropDown.options.Clear();

            activeQuestion = data.PageNumber;
            for (int i = 0; i < FeudGameData.Instance.Questions.Length; i++)
            {
                TMP_Dropdown.OptionData _option = new TMP_Dropdown.OptionData();
                _option.text = (i + 1).ToString();

                questionDropDown.options.Add(_option);
            }

            // The toggle is the inverse of Active, so it is on when the question is disabled.
            questionActiveToggle.isOn = !data.Active;
            questionDropDown.value = data.QuestionIndex;

            UpdateImage();
            FeudBackendManager.Instance.feudBoardSquaresPreviews[_thisQuestionData.PageNumber].SetQuestionLabel(data.QuestionIndex);

            this.gameObject.SetActive(true);
            StateManager.PushState(State.SlideDetailPanel);
        }

        /// <summary>
        /// A true toggle disables the question and hides its board preview, which matches the
        /// inversion in SetupPanel.
        /// </summary>
        public override void ToggleQuestionEnabled(bool toggle)
        {
            _thisQuestionData.Active = !toggle;

            if (_thisQuestionData.Active)
                FeudBackendManager.Instance.boardSquaresPreviews[_thisQuestionData.PageNumber].Hidden = false;
            else
                FeudBackendManager.Instance.boardSquaresPreviews[_thisQuestionData.PageNumber].Hidden = true;
        }

        public void SetAnswerToEdit(int answerNumber)
        {
            activeAnswer = answerNumber;
        }

        /// <summary>
        /// Moving one preview shifts the others. Moving the preview at 0 to 2 moves those at 1 and
        /// 2 down to 0 and 1, and the loop then gives each question the sibling position of the
        /// preview at the same array index.
        /// </summary>
        public void ChangeQuestionNumber(int questionNumber)
        {
            if(_thisQuestionData.QuestionIndex == questionNumber)
            {
                return;
            }
            FeudBackendManager.Instance.boardSquaresPreviews[_thisQuestionData.PageNumber].transform.SetSiblingIndex(questionNumber);

            // Update the question indices to match the preview order
            for (int i = 0; i < FeudGameData.Instance.Questions.Length; i++)
            {
                FeudGameData.Instance.Questions[i].QuestionIndex = FeudBackendManager.Instance.boardSquaresPreviews[i].transform.GetSiblingIndex();
            }

            _thisQuestionData.QuestionIndex = questionNumber;
            FeudBackendManager.Instance.SetQuestionPreviewLabelNumbers();
        }

        /// <summary>
        /// Orders the shared question array ascending by QuestionIndex.
        /// </summary>
        private void SortQuestions()
        {
            Array.Sort(FeudGameData.Instance.Questions, (question1, question2) => question1.QuestionIndex.CompareTo(question2.QuestionIndex));
        }

        /// <summary>
        /// Stores the result of CheckDone on this question's preview, then pops the state pushed in
        /// SetupPanel and hides the panel.
        /// </summary>
        public override void FinishEdit()
        {
            FeudBackendManager.Instance.feudBoardSquaresPreviews[_thisQuestionData.PageNumber].Done = _thisQuestionData.CheckDone();
            FeudBackendManager.Instance.CheckQuestions();
            StateManager.PopState(State.SlideDetailPanel);
            this.gameObject.SetActive(false);
        }
        public override void SetupGameSpecificPanel()
        {
            SetupPanel(_thisQuestionData, previewButton);
        }
        /// <summary>
        /// The sprite spans the whole texture, pivots at its centre and uses 100 pixels per unit.
        /// </summary>
        public override void UpdateImage()
        {
            Texture2D tex = ThisQuestionData.ThisTexture;
            questionImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f), 100f);
        }

        private string blank = "--";
    }
}
