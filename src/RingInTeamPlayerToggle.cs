/*
 * On each enable, sets the ring-in mode dropdown from the shared team ring-in flag: option 0 for
 * team mode, option 1 otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RingInTeamPlayerToggle : MonoBehaviour
{
    [SerializeField] private TMP_Dropdown _ringInModeDropDown;
    public void SetActiveGroup(bool teamMode)
    {
        if (teamMode)
        {
            _ringInModeDropDown.value = 0;
        }
        else
        {
            _ringInModeDropDown.value = 1;
        }
    }

    public void OnEnable()
    {
        SetActiveGroup(GeneralGameData.Instance.teamRingInActive);
    }
}
