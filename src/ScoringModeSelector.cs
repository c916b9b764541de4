/*
 * Keeps a dropdown in step with the shared scoring mode: enabling it shows the stored mode, and
 * choosing an index stores that mode.
 */
using UnityEngine;
using TMPro;

public class ScoringModeSelector : MonoBehaviour
{
    [SerializeField] TMP_Dropdown dropdownSelctor;

    public void OnEnable(){
        dropdownSelctor.value = (int)GeneralGameData.Instance.scoringMode;
    }
    public void SetScoringMode(int mode){
        GeneralGameData.Instance.scoringMode = (ScoringMode)mode;
    }
}
