/*
 * Binds one point-value input to JeoGameData.columnScores at index catNumber.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class JeoColumnScore : MonoBehaviour
    {
        public TMP_InputField textField;
        public int catNumber;

        public void Initialize(int index, int? value= null)
        {
            catNumber = index;
            // Without a value the default is (index + 1) * 100, so index 2 shows 300.
            var thisValue = value ?? (1 + catNumber) * 100;

            SetField(thisValue);
        }

        public void SetField(int value)
        {
            textField.text = value.ToString();
        }

        public void SetColumn(string text)
        {
            // Text that is not a whole number is ignored and the stored score stays as it was.
            if (int.TryParse(text, out int score))
            {
                JeoGameData.Instance.columnScores[catNumber] = score;
            }
        }
    }
}
