/*
 * Binds a dropdown of timer lengths to a GeneralGameData property through reflection. The property
 * is looked up once in Initialize. If it is an int array, thisTimerType picks the element;
 * otherwise the whole int is used. SetDropDown copies the stored value into the dropdown, and
 * TimeChanged writes the picked option back, with -1 standing for the "Manual" option.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class BackendTimerScript : MonoBehaviour
{
    /// <summary>
    /// Must match a public property name on GeneralGameData, because Initialize looks the property
    /// up by this string.
    /// </summary>
    private string _fieldToChange = "Timers";
    /// <summary>
    /// Option text that corresponds to the stored value -1.
    /// </summary>
    private string _exceptionText = "Manual";
    public TimerTypes thisTimerType = TimerTypes.Answer;
    public TMP_Dropdown thisDropDown;
    private PropertyInfo _propertyToChange;
    private bool _initialized = false;

    void Awake()
    {
        if (!_initialized)
        {
            Initialize();
        }
    }

    void OnEnable()
    {
        // With a backend manager present, the dropdown is filled only once the manager is
        // initialized; without one, the stored value is read at once.
        if (Backend.BackendManager.Instance != null)
        {
            if (Backend.BackendManager.Instance.initialized)
            {
                SetDropDown();
            }
        }
        else
        {
            SetDropDown();
        }
    }

    public void Initialize()
    {
        thisDropDown = this.GetComponent<TMP_Dropdown>();

        System.Type calledType = typeof(GeneralGameData);

        _propertyToChange = calledType.GetProperty(_fieldToChange);
        _initialized = true;
    }

    /// <summary>
    /// Selects the option for a given value without touching GeneralGameData. -1 looks for the
    /// "Manual" text, and a value with no matching option selects the last option.
    /// </summary>
    public void SetDropDown(int value)
    {
        string valueString;

        //set value for time in question
        if (value != -1)
        {
            valueString = value.ToString();
        }
        else
        {
            valueString = _exceptionText;
        }

        int indexNumber = GetIndexByName(valueString);

        if (indexNumber >= 0)
        {
            thisDropDown.value = indexNumber;
        }
        else
        {
            thisDropDown.value = thisDropDown.options.Count - 1;
        }
    }

    private void SetDropDown()
    {
        // For an array property, the element at thisTimerType's integer value is read, e.g. a type
        // whose value is 1 reads element 1, so every enum value must be a valid index.
        int timerValue;
        //check if property is an array
        if (_propertyToChange.PropertyType.IsArray)
        {
            //if it is, assign value from that array
            timerValue = ((int[])_propertyToChange.GetValue(GeneralGameData.Instance, null))[(int)thisTimerType];
        }
        else
        {
            //if it's not, assign value from it
            timerValue = (int)_propertyToChange.GetValue(GeneralGameData.Instance, null);
        }

        string valueString;

        //set value for time in question
        if (timerValue != -1)
        {
            valueString = timerValue.ToString();
        }
        else
        {
            valueString = _exceptionText;
        }

        // Same matching and last-option fallback as the public overload.
        int indexNumber = GetIndexByName(valueString);

        if (indexNumber >= 0)
        {
            thisDropDown.value = indexNumber;
        }
        else
        {
            thisDropDown.value = thisDropDown.options.Count - 1;
        }
    }

    public void TimeChanged(int value)
    {
        // value is the selected option index, so the option's text is read back: the exact text
        // "Manual" stores -1 and anything else goes through Utility.ConvertToInt.
        string valueString = thisDropDown.options[value].text;
        int valueInt;

        if (valueString == _exceptionText)
        {
            valueInt = -1;
        }
        else
        {
            valueInt = Utility.ConvertToInt(valueString);
        }

        //check if property is an array
        if (_propertyToChange.PropertyType.IsArray)
        {
            //if it is, assign value from that array
            int[] currentTimerArray = (int[])_propertyToChange.GetValue(GeneralGameData.Instance, null);
            // The element is set on the array the getter returned, and that array is then passed
            // back through the property's setter.
            currentTimerArray[(int)thisTimerType] = valueInt;
            _propertyToChange.SetValue(GeneralGameData.Instance, currentTimerArray, null);
        }
        else
        {
            //if it's not, assign value from it
            _propertyToChange.SetValue(GeneralGameData.Instance, valueInt, null);
        }
    }

    /// <summary>
    /// Each option's text is converted by Utility.ConvertToInt and back to a string before it is
    /// compared with name, so options match on their converted number rather than their raw text.
    /// Returns -1 when there is no dropdown, name is empty, or nothing matches.
    /// </summary>
    private int GetIndexByName(string name)
    {
        if (thisDropDown == null)
        {
            return -1;
        }
        if (string.IsNullOrEmpty(name))
        {
            return -1;
        }

        List<TMP_Dropdown.OptionData> menuOptions = thisDropDown.options;

        for (int i = 0; i < menuOptions.Count; i++)
        {
            int nameInt = Utility.ConvertToInt(menuOptions[i].text);

            if (nameInt.ToString().Equals(name))
            {
                return i;
            }
        }

        return -1;
    }

}
