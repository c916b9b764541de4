/*
 * Manages one team's buzzer key field in the ring-in panel: it shows the stored key in upper case
 * and validates edits. It writes them to GeneralGameData.Instance.teamBuzzers, marking clashing
 * keys of other teams with the invalid marker. Changes are reported to the parent
 * BackendRingInPanelScript, which the panel-taking Initialize overload must set first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TeamRingInInputFieldScript : MonoBehaviour
{
    public TMP_InputField _ringInField;
    public TextMeshProUGUI _teamNameField;
    public int teamNumber;
    public Button editButton;
    public Image arrow;
    private BackendRingInPanelScript ringInPanel;
    /// <summary>
    /// Marker written in place of an empty or duplicated key.
    /// </summary>
    string invalidCharacter = "?";

    public void Initialize(int team, BackendRingInPanelScript parentPanel)
    {
        teamNumber = team;
        if (_ringInField == null)
        {
            _ringInField = GetComponent<TMP_InputField>();
        }
        if (_teamNameField == null)
        {
            _teamNameField = GetComponent<TextMeshProUGUI>();
        }
        _ringInField.text = GeneralGameData.Instance.teamBuzzers[teamNumber].ToUpper();
        ringInPanel = parentPanel;

        // Shown only for teams within the current count; with numberOfTeams 3, teams 0 to 2 show
        // and team 3 hides.
        if(GeneralGameData.Instance.numberOfTeams > teamNumber)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the field without storing a parent panel, so ChangeTeamRingIn and EditTeamPlayers rely
    /// on an earlier call of the other overload.
    /// </summary>
    public void Initialize(int team)
    {
        teamNumber = team;
        if (_ringInField == null)
        {
            _ringInField = GetComponent<TMP_InputField>();
        }
        if (_teamNameField == null)
        {
            _teamNameField = GetComponent<TextMeshProUGUI>();
        }
        _ringInField.text = GeneralGameData.Instance.teamBuzzers[teamNumber].ToUpper();

    }

    public void UpdateTeamName(string text)
    {
        if(_teamNameField != null)
        {
            _teamNameField.text = text;
        }
    }

    public void ChangeTeamRingIn(string value)
    {
        // A valid key is shown in upper case but stored as passed in; an invalid one is replaced
        // by the marker in both places.
        if (ValidateTeamRingIn(value))
        {
            if (char.IsLower(_ringInField.text[0]))
            {
                _ringInField.text = _ringInField.text.ToUpper();
            }
        }
        else
        {
            value = invalidCharacter;
           _ringInField.text = value;
        }
        GeneralGameData.Instance.teamBuzzers[teamNumber] = value;
        ringInPanel.UpdateFieldText();
    }

    /// <summary>
    /// Rejects only null, empty or a single space; otherwise it always returns true and, as a side
    /// effect, sets any other team holding the same key to the marker. For example, if team 0
    /// enters "3", team 2's default key "3" becomes "?". The comparison is case-sensitive.
    /// </summary>
    public bool ValidateTeamRingIn(string testRing)
    {
        if (testRing == " " || string.IsNullOrEmpty(testRing))
        {
            Debug.Log("Field empty or null");
            return false;
        }

        for (int i = 0; i < GeneralGameData.Instance.teamBuzzers.Length; i++)
        {
            if (GeneralGameData.Instance.teamBuzzers[i] == testRing)
            {
                if (i != teamNumber)
                {
                    GeneralGameData.Instance.teamBuzzers[i] = invalidCharacter;
                }
            }
        }
        return true;
    }

    public void EditTeamPlayers()
    {
        ringInPanel.SetCurrentEditTeam(teamNumber);
    }

    public void SetActiveTeam(bool value)
    {
        if(arrow != null)
        {
            arrow.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Edit mode shows the input field and hides the edit button, and leaving edit mode does the
    /// reverse.
    /// </summary>
    public void SetTeamEditMode(bool value)
    {
        if(editButton != null)
        {
            editButton.gameObject.SetActive(!value);
        }
        if(_ringInField != null)
        {
            _ringInField.gameObject.SetActive(value);
        }
    }
}
