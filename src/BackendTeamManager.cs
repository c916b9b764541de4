/*
 * One team's row in the backend. Initialize binds it to a team index, fills the colour swatch,
 * name field, image and ring-in field, and then shows the row. Name and colour edits are written
 * into GeneralGameData at that index, so Initialize must run before ChangeTeamName or
 * SetTeamColor.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BackendTeamManager : MonoBehaviour
{
    [SerializeField]
    private Image _teamColorButton;
    public TMP_InputField teamNameField;
    public ChangeBackendImageScript teamImage;
    public TeamRingInInputFieldScript ringInField;

    [SerializeField]
    private Image _colorOutline;
    private int _teamIndex;

    public void Initialize(int index, Color teamColor, string teamName, string ringIn)
    {
        _teamIndex = index;
        // An empty name falls back to a one-based label, e.g. index 2 gives "Team 3". Only the
        // field shows it; GeneralGameData is not written here.
        if(string.IsNullOrEmpty(teamName))
        {
            teamName = "Team " + (_teamIndex + 1);
        }

        if (ringInField != null)
        {
            ringInField.Initialize(_teamIndex);
        }

        if (teamImage != null)
        {
            teamImage.Initialize(_teamIndex);
        }

        _teamColorButton.color = teamColor;

        if (teamNameField != null)
        {
            teamNameField.text = teamName;
        }

        gameObject.SetActive(true);
    }

    public void ChangeTeamName(string name)
    {
        // An empty entry is replaced by the same one-based default and written back to the field,
        // so this method never stores an empty name.
        if (string.IsNullOrEmpty(name))
        {
            name = "Team " + (_teamIndex + 1);
            if (teamNameField != null)
            {
                teamNameField.text = name;
            }
        }

        GeneralGameData.Instance.teamNames[_teamIndex] = name;
    }

    public void SetOutlineState(bool on)
    {
        if (_colorOutline == null)
            return;

        if (on)
        {
            _colorOutline.gameObject.SetActive(true);
        }
        else
        {
            _colorOutline.gameObject.SetActive(false);
        }
    }

    public void SetTeamColor(Color newColor)
    {
        _teamColorButton.color = newColor;
        // The swatch and GeneralGameData change together; GetTeamColor reads the swatch, not the
        // stored value.
        GeneralGameData.Instance.TeamColors[_teamIndex] = newColor;
    }

    public Color GetTeamColor()
    {
        return _teamColorButton.color;
    }
}
