/*
 * Lets the host correct one team. Setup fills the labels and inputs from the team and shows the
 * panel. The input handlers store a score modifier or a percent override on the team. DoneEdit
 * applies the modifier, flags the team as changed and hides the panel.
 */
using UnityEngine;
using TMPro;
using System.Globalization;

public class EditTeamValues : MonoBehaviour
{
    TeamClass _activeTeam;
    [SerializeField] private TextMeshProUGUI _scoreField;
    [SerializeField] private TextMeshProUGUI _percentField;
    [SerializeField] private TextMeshProUGUI _nameField;

    [SerializeField] private TMP_InputField _scoreInput;
    [SerializeField] private TMP_InputField _percentInput;

    private NumberFormatInfo _percentageFormat;

    public void Setup(TeamClass thisTeam)
    {
        _percentageFormat = new NumberFormatInfo();
        _percentageFormat.PercentPositivePattern = 1;
        _percentageFormat.PercentNegativePattern = 1;
        _percentageFormat.PercentDecimalDigits = 0;

        _activeTeam = thisTeam;

        _scoreField.text = _activeTeam.GetTotalScore().ToString();
        _percentField.text = _activeTeam.PercentCorrect.ToString("P", _percentageFormat);
        _nameField.text = _activeTeam.TeamName;

        _scoreInput.text = _activeTeam.GetTotalScore().ToString();
        // The override is stored as a fraction and shown as a whole percent, so 0.25 appears as
        // 25. OverridePercent divides by 100 again.
        float parPercent = _activeTeam.percentOverride * 100;
        _percentInput.text = parPercent.ToString();

        gameObject.SetActive(true);
    }

    public void DoneEdit()
    {
        _activeTeam.valuesChanged = true;
        _activeTeam.AddModifierToScore();
        gameObject.SetActive(false);
    }

    public void ChangePoints(string value)
    {
        // Empty or non-numeric text sets no change.
        int.TryParse(value, out int points);
        _activeTeam.ChangeScoreModifier(points);
    }

    public void OverridePercent(string value)
    {
        // A number turns the override on, for example, entering 40 stores 0.4; clearing it turns it off.
        _activeTeam.percentOverrideEnabled = float.TryParse(value, out float percent);
        _activeTeam.percentOverride = percent / 100;
    }
}
