/*
 * Editor panel for one question: it fills the number dropdown with 1-based entries, keeps the
 * question's IsUsed flag and its tile's Hidden flag opposite, and reorders questions by moving
 * their tiles.
 */
using ActionQuiz.ResponseObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace RWP
{
    public class RWPBackendReplacePanel : BackendReplacePanel
    {
		public override void SetupGameSpecificPanel()
		{
			///Set up drop down values for Question Number
			for (int i = 0; i < RWPGameData.Instance.Questions.Count; i++)
			{
				TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData();
				option.text = (i + 1).ToString();
				questionDropDown.options.Add(option);
			}
		}

		public override void ToggleQuestionEnabled(bool toggle)
		{
			// A true toggle means the question is left out, so its tile is hidden.
			ThisQuestionData.IsUsed = !toggle;
			if (ThisQuestionData.IsUsed)
			{
				previewButton.Hidden = false;
			}
			else
			{
				previewButton.Hidden = true;

			}
		}

		public override void FinishEdit()
		{
			previewButton.Done = ThisQuestionData.CheckDone();

			Backend.BackendManager.Instance.CheckQuestions();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// questionNumber is used as a zero-based sibling index. After the tile moves, every
		/// question's order is reread from the tile at the same array position, which relies on
		/// tile i still standing for Questions[i].
		/// </summary>
		public void ChangeQuestionNumber(int questionNumber)
		{
			int currentIndex = ThisQuestionData.CurrentSequenceOrderInGame;

			if (currentIndex == questionNumber)
			{
				return;
			}

			Backend.BackendManager.Instance.boardSquaresPreviewHolder.transform.GetChild(currentIndex).SetSiblingIndex(questionNumber);

			for (int i = 0; i < RWPGameData.Instance.Questions.Count; i++)
			{
				RWPGameData.Instance.Questions[i].CurrentSequenceOrderInGame = Backend.BackendManager.Instance.boardSquaresPreviews[i].transform.GetSiblingIndex();
			}

		}
	}
}
