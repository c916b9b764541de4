/*
 * Button hook that passes a question index to the current gameplay manager's SkipToQuestion, using
 * the default slide index.
 */
using UnityEngine;

public class SkipQuestionButton : MonoBehaviour
{
    public void SkipTo(int target)
    {
        GeneralGameplayManager.Instance.SkipToQuestion(target);
    }
}
