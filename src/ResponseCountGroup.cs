/*
 * Shows or hides response counters to match MultipleChoiceManager.questionAnswers, and reapplies
 * only when that value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResponseCountGroup : MonoBehaviour
{
    [SerializeField]
    private ResponseCounts[] _responseCounters;
	/// <summary>
	/// Starts at 0, so if questionAnswers is 0 on the first frame nothing is applied until the
	/// value changes.
	/// </summary>
	private int _previousAnswerCount = 0;

    void Update()
    {
        if (_previousAnswerCount != MultipleChoiceManager.questionAnswers)
        {
            _previousAnswerCount = MultipleChoiceManager.questionAnswers;

            // A negative count hides every counter.
            if (_previousAnswerCount < 0)
            {
                foreach (var responseCounter in _responseCounters)
                {
                    responseCounter.gameObject.SetActive(false);
                }

                return;
            }

            // Inclusive bound: a count of N shows counters 0 to N, which is N+1 of them; 5 shows
            // six. Indices past the array are skipped.
            for (int i = 0; i <= _previousAnswerCount; i++)
            {
                if (i < _responseCounters.Length)
                {
                    _responseCounters[i].gameObject.SetActive(true);
                }
            }

            for (int i = _previousAnswerCount + 1; i < _responseCounters.Length; i++)
            {
                _responseCounters[i].gameObject.SetActive(false);
            }
        }
    }
}
