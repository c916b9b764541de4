/*
 * Keeps a dropdown and the visible score-set objects in step with RWPGameData's active score-set
 * count; a value v shows objects 0 through v and hides the rest.
 */
using RWP;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RWPBackendScorePanel : MonoBehaviour
{
    [SerializeField]
    private TMP_Dropdown _scoreSetCountDropDown;

    [SerializeField]
    private RWPBackendScoreSetObject[] _scoreSetObjects;

    private void OnEnable()
    {
        int setCount = RWPGameData.Instance.activeScoreSets;
        // Setting the value without notification stops the enable step from writing back through
        // SetScoringSetCount.
        _scoreSetCountDropDown.SetValueWithoutNotify(setCount);
        ToggleSetObjects(setCount);
    }

    public void SetScoringSetCount(int _value)
    {
        RWPGameData.Instance.activeScoreSets = _value;
        ToggleSetObjects(_value);
    }

    private void ToggleSetObjects(int _value)
    {
        // Values past the array are clamped to its last index; e.g. three objects and value 5
        // shows all three.
        if (_value >= _scoreSetObjects.Length)
        {
            _value = _scoreSetObjects.Length - 1;
        }
        for (int i = _value + 1; i < _scoreSetObjects.Length; i++)
        {
            _scoreSetObjects[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < _value + 1; i++)
        {
            _scoreSetObjects[i].gameObject.SetActive(true);
        }
    }
}
