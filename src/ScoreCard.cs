/*
 * Base for scoreboard cards that holds three TextMeshPro labels; Initialize builds a whole-number
 * percent format and then has the subclass fill the labels.
 */
using System.Globalization;
using TMPro;
using UnityEngine;

public abstract class ScoreCard : MonoBehaviour
{
    public TextMeshProUGUI percentLabel;
    public TextMeshProUGUI scoreLabel;
    public TextMeshProUGUI teamNameLabel;

    private NumberFormatInfo percentageFormat;

    public abstract void UpdateValues();

    public void Initialize()
    {
        percentageFormat = new NumberFormatInfo();
        // Pattern 1 puts the percent sign right after the number, and with 0 decimals 0.756 shows
        // as "76%".
        percentageFormat.PercentPositivePattern = 1;
        percentageFormat.PercentNegativePattern = 1;
        percentageFormat.PercentDecimalDigits = 0;

        UpdateValues();
    }
}
