/*
 * Adds a point change to the number in a team's score field.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class EditPointsTeam : MonoBehaviour
{
    public TMP_InputField scoreField;
    public TextMeshProUGUI teamName;

    public void AddPointsToField(int value)
    {
        // Empty or unparsable text leaves currentVal at 0, so "abc" plus 5 becomes "5".
        int.TryParse(scoreField.text, out int currentVal);
        currentVal += value;
        scoreField.text = currentVal.ToString();
    }
}
