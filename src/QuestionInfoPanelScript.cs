/*
 * Shows the active question sequence's type and its position in the game on two text labels,
 * refreshing them only when the current sequence changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RWP;

public class QuestionInfoPanelScript : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI _sequenceTypeField;
	[SerializeField]
	private TextMeshProUGUI _sequenceNumberField;

	QuestionSequence _sequence;

	private void Update()
	{
		if(ActiveQuestionSequence.CurrentSequence != _sequence)
		{
			_sequence = ActiveQuestionSequence.CurrentSequence;
			_sequenceTypeField.text = _sequence.SequenceType.ToString();

			var sequenceCount = RWPGameData.Instance.Questions.Count;
			// The order is zero-based, so order 0 in a 12-question game reads Slide 1 of 12.
			var sequenceNumber = _sequence.CurrentSequenceOrderInGame + 1;
			_sequenceNumberField.text = string.Format("Slide {0} of {1}", sequenceNumber.ToString(), sequenceCount.ToString());
		}
	}
}
