/*
 * Binds one category name input to JeoGameData.categoryNames at index catNumber: it loads the
 * stored name when enabled, falls back to "Category n" numbered from 1 when the name is empty, and
 * writes edits back through SetCategory.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Categories
{
    public class JeoCatField : MonoBehaviour
    {
        public TMP_InputField textField;
        public int catNumber;

        public void Initialize(int index, string text=null)
        {
            catNumber = index;

            if (string.IsNullOrEmpty(text))
            {
                // catNumber is 0-based, so index 2 shows "Category 3".
                text = "Category " + (catNumber + 1);
            }
            SetField(text);
            
        }

        public void OnEnable()
        {
            var thisName = JeoGameData.Instance.categoryNames[catNumber];
            if (string.IsNullOrEmpty(thisName))
            {
                thisName = "Category " + (catNumber + 1);
            }
            SetField(thisName);
        }


        public void SetField(string text)
        {
            textField.text = text;
        }

        public void SetCategory(string text)
        {
            JeoGameData.Instance.categoryNames[catNumber] = text;
        }
    }
}
