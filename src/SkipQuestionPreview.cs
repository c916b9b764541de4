/*
 * Shows a question slide's texture in the preview panel, reading it from whichever game data is
 * present. It tries a GeneralGameData that implements IQuestionSequenceData first, then
 * RWPGameData, then AllPlayGameData, and stops at the first one found.
 */
using UnityEngine;
using RWP;
using AllPlay;

public class SkipQuestionPreview : QuestionPanelScript
{
	public void SetPreview(int questionIndex)
	{
		IQuestionSequenceData gamedata = GeneralGameData.Instance as IQuestionSequenceData;
		if (gamedata != null)
		{
			ChangeQuestionImage(gamedata.Questions[questionIndex].GetCurrentSlideTexture(), false);
			return;
		}
		Debug.Log("remember to update interface implementation");
		if (RWPGameData.Instance != null)
		{
			ChangeQuestionImage(RWPGameData.Instance.Questions[questionIndex].GetCurrentSlideTexture(), false);
			return;
		}

		if (AllPlayGameData.Instance != null)
		{
			// Only the AllPlay path reports note slides; the other paths always pass false.
			var isNoteslide = AllPlayGameData.Instance.Questions[questionIndex].CurrentSlideNoteSlide();
			ChangeQuestionImage(AllPlayGameData.Instance.Questions[questionIndex].GetCurrentSlideTexture(), isNoteslide);
		}
	}

	/// <summary>
	/// Picks a specific slide by index on the interface and AllPlay paths, while the RWP path shows
	/// the question's current slide.
	/// </summary>
	public void SetPreview(int questionIndex, int slideIndex = 0)
	{
		IQuestionSequenceData gamedata = GeneralGameData.Instance as IQuestionSequenceData;
		if (gamedata != null)
		{
			// With the default slideIndex of 0, this shows the first page of the sequence.
			ChangeQuestionImage(gamedata.Questions[questionIndex].SequencePages[slideIndex].GetTexture(), false);
			return;
		}
		Debug.Log("remember to update interface implementation");
		if (RWPGameData.Instance != null)
		{
			ChangeQuestionImage(RWPGameData.Instance.Questions[questionIndex].GetCurrentSlideTexture(), false);
			return;
		}

		if (AllPlayGameData.Instance != null)
		{
			var isNoteslide = AllPlayGameData.Instance.Questions[questionIndex].CurrentSlideNoteSlide();
			ChangeQuestionImage(AllPlayGameData.Instance.Questions[questionIndex].GetSlideTextureAt(slideIndex), isNoteslide);

		}
	}
}
