/*
 * A thumbnail button in the skip-to-question panel that stands for one slide of one question
 * sequence. Setup stores the indexes, shows the slide's texture and points the button's target
 * graphic at whichever image is used, with or without notes. OnEnable disables and greys out the
 * button when the question is not available.
 */
using AllPlay;
using UnityEngine;
using UnityEngine.UI;

public class SkipToQuestionButtonAP : QuestionPanelScript
{
    private int _questionIndex;
    private int _slideIndex;

    [SerializeField]
    private Button _buttonScript;

    public void Setup(int sequenceIndex, int slideIndex, AllPlayGameData gameData)
    {
        _questionIndex = sequenceIndex;
        _slideIndex = slideIndex;

        if(gameData != null)
        {
            bool noteSlide = gameData.Questions[_questionIndex].CurrentSlideNoteSlide();
            ChangeQuestionImage(gameData.Questions[_questionIndex].SequencePages[_slideIndex].GetTexture(), noteSlide);
            
            if(noteSlide)
            {
                _buttonScript.targetGraphic = _questionImageWithNotes;
            }
            else
            {
                _buttonScript.targetGraphic = _questionImage;
            }
        }
    }

    /// <summary>
    /// Runs each time the thumbnail is shown, so availability is rechecked whenever the panel
    /// reopens.
    /// </summary>
    private void OnEnable()
    {
        AllPlayGameData gameData = AllPlayGameData.Instance;

        if(gameData != null)
        {
            _buttonScript.interactable = gameData.Questions[_questionIndex].isAvailable;

            if(_buttonScript.interactable)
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
        // Pops SkipToPanel, stores the chosen sequence and slide on the shared panel, then pushes
        // ConfirmSkipPanel, so the targets are set before the confirm state begins.
        Play.StateManager.PopState(Play.State.SkipToPanel);
        SkipToQuestionPanel.Instance.targetQuestionSequence = _questionIndex;
        SkipToQuestionPanel.Instance.targetSlide = _slideIndex;
        Play.StateManager.PushState(Play.State.ConfirmSkipPanel);
    }
}
