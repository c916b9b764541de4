/*
 * Confirmation step before a skip: on enable it copies the chosen question sequence and slide from
 * SkipToQuestionPanel and shows a preview. Confirm asks GeneralGameplayManager to skip there, and
 * both buttons pop the ConfirmSkipPanel state.
 */
using UnityEngine;
using TMPro;

public class ConfirmSkipQuestionPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _confirmTextBox;
    [SerializeField] private SkipQuestionPreview _previewImage;

    private int _targetQuestion;
    private int _targetSlide = -1;

    void OnEnable()
    {
        // Without that panel the previous target is kept, which starts as question 0 and slide -1.
        if(SkipToQuestionPanel.Instance != null)
        {
            _targetQuestion = SkipToQuestionPanel.Instance.targetQuestionSequence;
            _targetSlide = SkipToQuestionPanel.Instance.targetSlide;
            _previewImage.SetPreview(_targetQuestion, _targetSlide);
        }
    }

    public void Confirm()
    {
        Debug.Log(_targetQuestion);
        GeneralGameplayManager.Instance.SkipToQuestion(_targetQuestion, _targetSlide);
        Play.StateManager.PopState(Play.State.ConfirmSkipPanel);
    }

    public void Cancel()
    {
        Play.StateManager.PopState(Play.State.ConfirmSkipPanel);
    }
}
