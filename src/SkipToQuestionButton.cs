/*
 * Thumbnail button for one slide of a question sequence. Setup stores the question and slide
 * indices and shows the question's page. OnEnable disables and greys the button when the question
 * is not available. A click hands the target to SkipToQuestionPanel and swaps the skip panel state
 * for the confirmation state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Play;

public class SkipToQuestionButton : QuestionPanelScript
{
	private int _questionIndex;
	private int _slideIndex;
	[SerializeField]
	private Button _buttonScript;

	public void Setup(int sequenceIndex, int slideIndex, IQuestionSequenceData gameData)
	{
		_questionIndex = sequenceIndex;
		_slideIndex = slideIndex;

		if (gameData != null)
		{
			ChangeQuestionImage(gameData.Questions[_questionIndex].GetDisplayTexture());	
		}
	}

	private void OnEnable()
	{
		var thisGameData = GeneralGameData.Instance as IQuestionSequenceData;
	    if (thisGameData != null)
        {
			// Checked again on every enable, so a question that became unavailable after Setup
			// appears greyed.
			_buttonScript.interactable = thisGameData.Questions[_questionIndex].isAvailable;

			if (_buttonScript.interactable)
			{
				_questionImage.color = Color.white;
			}
			else
			{
				_questionImage.color = Color.grey;
			}
        }
    }

	public void ButtonClicked()
	{
		StateManager.PopState(State.SkipToPanel);
		// The target is stored before ConfirmSkipPanel is pushed, so the confirmation step can
		// read it.
		SkipToQuestionPanel.Instance.targetQuestionSequence = _questionIndex;
		SkipToQuestionPanel.Instance.targetSlide = _slideIndex;
		StateManager.PushState(State.ConfirmSkipPanel);
	}
}
