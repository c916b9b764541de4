/*
 * A score card for one team that shows its name, total score and the two values of GetPercent, and
 * lets the host edit them. Update refreshes the labels whenever the team sets valuesChanged, then
 * clears the flag. Score edits are staged in the team's score modifier: ConfirmEdit or
 * ResolveChange(true) adds it to the score, while leaving edit mode or ResolveChange(false) resets
 * it to 0.
 */
using System.Globalization;
using TMPro;
using UnityEngine;

public class TeamScoreCard : ScoreCard
{
    public TeamClass team;

    private NumberFormatInfo percentageFormat;

    public TextMeshProUGUI unbankedLabel;

    [SerializeField]
    private TMP_InputField scoreEditField;

    [SerializeField]
    private TMP_InputField correctPercentEditField;

    public bool editMode;

    private UnityEngine.UI.Button buttonComponent;

    /// <summary>
    /// Builds the percent format and captures the button before the base Initialize fills the
    /// labels, so it must run before edit mode is used.
    /// </summary>
    public void Initialize(TeamClass thisTeam)
    {
        percentageFormat = new NumberFormatInfo();
        percentageFormat.PercentPositivePattern = 1;
        percentageFormat.PercentNegativePattern = 1;
        percentageFormat.PercentDecimalDigits = 0;
        team = thisTeam;
        buttonComponent = GetComponent<UnityEngine.UI.Button>();
        Initialize(); //Calls Base
    }

    public void ChangeTeam(TeamClass thisTeam)
    {
        team = thisTeam;
    }

    /// <summary>
    /// Empty input and text that is not an integer leave the modifier unchanged; "15" sets it to
    /// 15.
    /// </summary>
    public void ChangeTeamPoints(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            //If nothing has been entered, we don't need to update
        }
        else if (int.TryParse(value, out int pointValue))
        {
            team.ChangeScoreModifier(pointValue);
        }
    }

    /// <summary>
    /// Empty input turns the override off. Otherwise trailing '%' and spaces are stripped and the
    /// number is divided by 100, so "75 %" becomes 0.75. float.Parse uses the current culture and
    /// throws on text it cannot read.
    /// </summary>
    public void ChangeTeamCorrectPercent(string value)
    {
        if(string.IsNullOrEmpty(value))
        {
            team.percentOverrideEnabled = false;
        }
        else
        {
            float percentValue = float.Parse(value.TrimEnd('%', ' ')) / 100f;
            team.percentOverride = percentValue;
            team.percentOverrideEnabled = true;
        }
    }

    public void ResolveChange(bool value)
    {
        if(value)
        {
            team.AddModifierToScore();
        }
        else
        {
            team.ChangeScoreModifier(0);
        }
    }

    public override void UpdateValues()
    {
        if (teamNameLabel != null) teamNameLabel.text = team.TeamName;
        if (scoreLabel != null) scoreLabel.text = team.GetTotalScore().ToString();
        // The "P" format with this NumberFormatInfo shows 0.75 as "75%".
        if (percentLabel != null) percentLabel.text = team.GetPercent(true).ToString("P", percentageFormat);
        if (unbankedLabel != null) unbankedLabel.text = team.GetPercent(false).ToString("P", percentageFormat);
    }

    /// <summary>
    /// Entering edit mode fills both fields with the current values and disables the card's button.
    /// Leaving it hides the fields and discards any uncommitted modifier. When scoreEditField is
    /// set, correctPercentEditField and the button must be set too.
    /// </summary>
    public void EditTeamPoints(bool enable)
    {
        editMode = enable;

        if (scoreEditField != null)
        {
            if (editMode)
            {
                team.Editing(true);
                scoreEditField.gameObject.SetActive(true);
                scoreEditField.text = team.GetTotalScore().ToString();
                correctPercentEditField.gameObject.SetActive(true);
                correctPercentEditField.text = team.GetPercent(true).ToString("P", percentageFormat);
                buttonComponent.enabled = false;
            }
            else
            {
                scoreEditField.gameObject.SetActive(false);
                correctPercentEditField.gameObject.SetActive(false);
                buttonComponent.enabled = true;
                team.ChangeScoreModifier(0);
            }
        }
    }

    public void ConfirmEdit()
    {
        team.AddModifierToScore();
    }

    /// <summary>
    /// Refreshing on the team's flag lets score changes made elsewhere reach the labels on the next
    /// frame.
    /// </summary>
    void Update()
    {
        if (team.valuesChanged)
        {
            UpdateValues();
            team.valuesChanged = false;
        }
    }
}
