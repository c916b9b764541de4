/*
 * Drives the ring-in setup panel, which switches between team mode and per-player mode. Each input
 * field is tied to a team index and shows that team's name from GeneralGameData.teamNames.
 * SetTeamEditMode stores the mode in GeneralGameData.teamRingInActive and updates the fields, the
 * mode toggle and the player panel. In player mode one team is marked for editing and its players
 * are loaded into playerRingIns.
 */
using UnityEngine;

public class BackendRingInPanelScript : MonoBehaviour
{
    public TeamRingInInputFieldScript[] ringInInputFields;

    public int activeTeam;

    public RingInTeamPlayerToggle teamToggle;

    public PlayerTeamRingInPanelScript playerRingIns;
    public GameObject playerRingInPanel;

    void OnEnable()
    {
        // Names are refreshed before the mode is applied, and the mode comes from the stored flag,
        // so the panel reopens in the mode it was left in.
        UpdateFieldText();
        SetTeamEditMode(GeneralGameData.Instance.teamRingInActive);
    }

    public void UpdateFieldText()
    {
        for (int i = 0; i < ringInInputFields.Length; i++)
        {
            // Field i is bound to team i, so teamNames needs at least as many entries as there are
            // fields.
            ringInInputFields[i].Initialize(i, this);
            ringInInputFields[i].UpdateTeamName(GeneralGameData.Instance.teamNames[i]);
        }
    }

    public void Activate()
    {
        for (int i = 0; i < ringInInputFields.Length; i++)
        {
            ringInInputFields[i].UpdateTeamName(GeneralGameData.Instance.teamNames[i]);
        }

        //turn off all edit lines
        SetCurrentEditTeam();
    }

    /// <summary>
    /// The default -1 clears every field's edit marker and selects no team; a non-negative index
    /// marks that field and loads that team's players.
    /// </summary>
    public void SetCurrentEditTeam(int teamIndex = -1)
    {
        for (int i = 0; i < ringInInputFields.Length; i++)
        {
            ringInInputFields[i].SetActiveTeam(false);
        }

        if(teamIndex >= 0)
        {
            ringInInputFields[teamIndex].SetActiveTeam(true);
            playerRingIns.InitializePlayerPanels(teamIndex);
        }
    }

    public void SetTeamEditMode(bool team)
    {
        GeneralGameData.Instance.teamRingInActive = team;

        // Player mode shows one team's players, so team 0 is selected; team mode selects none.
        if(!team)
        {
            //Reset current team to 0
            SetCurrentEditTeam(0);
            
        }
        else
        {
            SetCurrentEditTeam();
        }

        for (int i = 0; i < ringInInputFields.Length; i++)
        {
            ringInInputFields[i].SetTeamEditMode(team);
        }

        if(teamToggle != null)
        {
            teamToggle.SetActiveGroup(team);
        }

        if(playerRingInPanel != null)
        {
            // The player panel is visible only in player mode.
            playerRingInPanel.gameObject.SetActive(!team);
        }
    }

    /// <summary>
    /// Integer overload: 0 selects team mode and 1 player mode; other values do nothing.
    /// </summary>
    public void SetTeamEditMode(int value)
    {
        if (value == 0)
        {
            SetTeamEditMode(true);
        }
        else if (value == 1)
        {
            SetTeamEditMode(false);
        }
    }
}
