/*
 * Base for panels that edit one question. SetupPanel stores the question and its preview button,
 * clears the dropdown, and lets the subclass fill it in SetupGameSpecificPanel. It then selects
 * the question's current sequence slot, sets the active toggle and redraws the image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class BackendReplacePanel : MonoBehaviour
{
	private QuestionData _thisQuestionData;

	public virtual QuestionData ThisQuestionData
	{
		get
		{
			return _thisQuestionData;
		}
		set
		{
			_thisQuestionData = value;
		}
	}

	public TMP_Dropdown questionDropDown;
	public int activeQuestion;
	public Toggle questionActiveToggle;
	public BackendPreviewButton previewButton;

	public Image questionImage;

	public virtual void SetupPanel(QuestionData data, BackendPreviewButton thisButton)
	{
		previewButton = thisButton;
		ThisQuestionData = data;
		questionDropDown.options.Clear();
		activeQuestion = data.CurrentSequenceOrderInGame;
		// Runs after the options are cleared and before the dropdown value is set, so the index
		// assigned below refers to options the subclass adds here.
		SetupGameSpecificPanel();

		// The toggle means "active", the inverse of IsUsed.
		questionActiveToggle.isOn = !data.IsUsed;
		questionDropDown.value = activeQuestion;
		UpdateImage();
	}

	public abstract void ToggleQuestionEnabled(bool toggle);

	public abstract void SetupGameSpecificPanel();

	public abstract void FinishEdit();

	public virtual void UpdateImage()
	{
		Texture2D displayImage = ThisQuestionData.GetDisplayTexture();

		// Builds a new sprite on each call that covers the whole texture, with a centred pivot and
		// 100 pixels per unit.
		questionImage.sprite = Sprite.Create(displayImage
		, new Rect(0f, 0f, displayImage.width, displayImage.height), new Vector2(.5f, .5f), 100);
	}
}
