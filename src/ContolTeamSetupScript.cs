/*
 * Drives one team's row on the control screen: its name label, its control dot and a ring-in
 * action that forwards this row's index to the gameplay manager. A row either sets itself up in
 * Start from the shared team names, or is set up earlier through either Initialize overload. The
 * initialized flag stops Start from overwriting a row that Initialize has already filled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContolTeamSetupScript : MonoBehaviour
{
    public Color inactiveColor = Color.white;
    public Color activeColor = new Color(1.0f, 0.47f, 0.0f, 1.0f);

    private bool active = true;

    protected TeamClass _thisTeam;

    public int index;
    public TextMeshProUGUI teamName;
    public TextMeshProUGUI teamScore;
    public Image controlDot;
    public Image checkMark;
    public Image scoreDim;

    public Image activeIndicator;

    bool initialized;

    // Start is called before the first frame update
    void Start()
    {
        if (!initialized)
        {
            teamName.text = GeneralGameData.Instance.teamNames[index];

            // Index is zero-based, so with numberOfTeams 3 the row with index 3 (the fourth) hides
            // itself while rows 0 to 2 stay visible.
            if (index + 1 > GeneralGameData.Instance.numberOfTeams)
            {
                gameObject.SetActive(false);
            }

            initialized = true;
        }
    }

    public void Initialize(TeamClass team, bool teamActive)
    {
        active = teamActive;
        if (teamActive)
        {
            index = team.TeamNumber;
            teamName.text = team.TeamName;
            // Sibling order follows the team number, so rows are ordered by team in their parent.
            transform.SetSiblingIndex(team.TeamNumber);
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        initialized = true;
    }

    public void Initialize(int teamNumber, string thisName, bool teamActive)
    {
        active = teamActive;
        if (teamActive)
        {
            index = teamNumber;
            teamName.text = thisName;
            transform.SetSiblingIndex(teamNumber);
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        initialized = true;
    }

    public void Buzz()
    {
        GeneralGameplayManager.Instance.ControlScreenRing(index);
    }

    //Sets Control Dot Disabled, Inactive, or Active Color
    public void SetControlDot(int state) //0 dissabled, 1 inactive, 2 active
    {
        // State 0 hides the dot, and 1 and 2 show it in the inactive or active colour; any other
        // non-zero value shows it but leaves its current colour unchanged.
        if (state == 0)
        {
            controlDot.gameObject.SetActive(false);
        }
        else
        {
            controlDot.gameObject.SetActive(true);

            if (state == 1)
            {
                controlDot.color = inactiveColor;
            }
            else if(state == 2)
            {
                controlDot.color = activeColor;
            }
        }
    }

    public void SimpleSetDot(bool value)
    {
        if (value)
        {
            SetControlDot(2);
        }
        else
        {
            SetControlDot(1);
        }
    }
}
