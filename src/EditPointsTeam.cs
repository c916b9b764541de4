using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class EditPointsTeam : MonoBehaviour
{
    public TMP_InputField scoreField;
    public TextMeshProUGUI teamName;

    public void AddPointsToField(int value)
    {
        int currentVal = int.Parse(scoreField.text);
        currentVal += value;
        scoreField.text = currentVal.ToString();
    }
}
