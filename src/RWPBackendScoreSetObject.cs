/*
 * Edits one scoring preset, picked by index from the game data's score sets, through a row of
 * input fields. Enabling the row loads the preset into the fields. Each numeric setter parses its
 * text, keeps the old value when parsing fails, and then writes the preset back to the same slot.
 */
using RWP;
using System.Runtime;
using TMPro;
using UnityEngine;

public class RWPBackendScoreSetObject : MonoBehaviour
{
	//InputFields
	[SerializeField]
	private TMP_InputField _nameField;

	[SerializeField]
	private TMP_InputField _rightField;

	[SerializeField]
	private TMP_InputField _wrongField;

	[SerializeField]
	private TMP_InputField _passField;

	[SerializeField]
	private TMP_InputField _timerField;


	//random properties
	[SerializeField]
	private RWPScoringPreset _scoreSet { get; set; }

	[SerializeField]
	private int index;

	// Start is called before the first frame update
	private void Start()
	{
		// Routes every character typed into the timer field through TimerInputValidation, so only
		// digits get in.
		_timerField.onValidateInput += delegate(string input, int charIndex, char addedChar) { return TimerInputValidation(addedChar); };
	}

	private void OnEnable()
	{
		_scoreSet = RWPGameData.Instance.ScoreSets[index];
		if (_scoreSet == null) return;
		_nameField.text = _scoreSet.name;
		_rightField.text = _scoreSet.rightPoints.ToString();
		_wrongField.text = _scoreSet.wrongPoints.ToString();
		_passField.text = _scoreSet.passPoints.ToString();
		_timerField.text = _scoreSet.time.ToString();
		// Wager presets hide the pass field.
		if (_scoreSet.wager)
			_passField.gameObject.SetActive(false);
		else
			_passField.gameObject.SetActive(true);
	}

	//Changes a property of the score set
	public void SetSetName(string _value)
	{
		_scoreSet.name = _value;
	}

	public void SetRight(string _value)
	{
		if (int.TryParse(_value, out int i))
		{
			_scoreSet.rightPoints = i;
		}
		ConfirmChanges();
	}

	public void SetWrong(string _value)
	{
		if (int.TryParse(_value, out int i))
		{
			_scoreSet.wrongPoints = i;
		}
		ConfirmChanges();
	}

	public void SetPass(string _value)
	{
		if (int.TryParse(_value, out int i))
		{
			_scoreSet.passPoints = i;
		}
		ConfirmChanges();
	}

	public void SetTimer(string _value)
	{
		if (int.TryParse(_value, out int i))
		{
			_scoreSet.time = i;
		}
		ConfirmChanges();
	}

	public void ConfirmChanges()
	{
		RWPGameData.Instance.ScoreSets[index] = _scoreSet;
	}

	public void DiscardChanges()
	{
		// Reloads the stored preset and refills every field with its saved values.
		OnEnable();
	}

	private char TimerInputValidation(char charToValidate)
	{
		if (!char.IsNumber(charToValidate))
		{
			// Returning the null character makes the input field drop the keystroke.
			charToValidate = (char)0;
		}

		return charToValidate;
	}
}
