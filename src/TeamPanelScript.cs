/*
 * Drives the team setup panel: on enable it reads the team count, logo mode and per-team data from
 * GeneralGameData.Instance into the dropdowns and BackendTeamManager panels. Its public handlers
 * write changes back. When zeroTeamOption is off, the team-count dropdown is offset by one, and
 * SetPanels shows only as many panels as there are teams.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TeamPanelScript : MonoBehaviour
{
    public BackendTeamManager[] teamInfoPanels;
    public TMP_Dropdown numberOfTeamsSelector;
    public RadioButtons attendeeChoiceGroup;

    public TMP_Dropdown logoModeDropdown;
    public GameObject[] teamFieldsHeaders;
    /// <summary>
    /// Row sizes indexed by logo mode: index 0 has no logo column, and index 1 is wider to fit the
    /// team image.
    /// </summary>
    public Vector2[] teamFieldSizes = {new Vector2(860, 122), new Vector2(1060, 122) };

    public bool zeroTeamOption = true;

    public void OnEnable()
    {
        int teamCount = GeneralGameData.Instance.numberOfTeams;
        // Negative counts are clamped to zero before they drive the dropdown and the panels.
        if(teamCount < 0)
        {
            teamCount = 0;
        }
        //logo mode
        if (GeneralGameData.Instance.customTeamLogo)
        {
            logoModeDropdown.SetValueWithoutNotify(1);
            SetTeamFieldHeadersActive(1);
        }
        else
        {
            logoModeDropdown.SetValueWithoutNotify(0);
            SetTeamFieldHeadersActive(0);
        }

        //team
        for (int i = 0; i <= teamInfoPanels.Length; i++)
        {
            // The bound check keeps the index inside the panel array; each panel needs TeamColors,
            // teamNames and teamBuzzers to have at least as many entries as there are panels.
            if (i < teamInfoPanels.Length)
            {
                teamInfoPanels[i].Initialize(i, GeneralGameData.Instance.TeamColors[i], GeneralGameData.Instance.teamNames[i], GeneralGameData.Instance.teamBuzzers[i]);
            }
        }

        // The dropdown index equals the team count when a zero option exists and is one less
        // otherwise; for example, 3 teams select index 2 without the zero option.
        if (zeroTeamOption)
        {
            numberOfTeamsSelector.value = teamCount;
        }
        else
        {
            numberOfTeamsSelector.value = teamCount - 1;
        }

        SetPanels(teamCount);


    }

    /// <summary>
    /// Maps the dropdown index back to a team count, the reverse of OnEnable; teamsEnabled is
    /// updated only when the zero option exists.
    /// </summary>
    public void ChangeNumberOfTeams(int value)
    {
        if (!zeroTeamOption)
        {
            value++;
        }
        else
        {
            if (value == 0)
            {
                GeneralGameData.Instance.teamsEnabled = false;
            }
            else
            {
                GeneralGameData.Instance.teamsEnabled = true;
            }

        }
        GeneralGameData.Instance.numberOfTeams = value;

        SetPanels(value);
    }

    public void SetPanels(int value)
    {
        // With 3 of 5 panels, panels 0 to 2 are shown and 3 to 4 hidden; a count above the panel
        // total hides every panel.
        if(value <= teamInfoPanels.Length)
        {
            for (int i = 0; i < value; i++)
            {
                if (!teamInfoPanels[i].isActiveAndEnabled)
                {
                    teamInfoPanels[i].gameObject.SetActive(true);
                }
            }
            for (int i = value; i < teamInfoPanels.Length; i++)
            {
                teamInfoPanels[i].gameObject.SetActive(false);
            }
        }
        else
        {
            //max teams
            for (int i = 0; i < teamInfoPanels.Length; i++)
            {
                teamInfoPanels[i].gameObject.SetActive(false);
            }
        }

        if(attendeeChoiceGroup != null)
        {
            if (value == 0)
            {
                attendeeChoiceGroup.gameObject.SetActive(false);
            }
            else
            {
                attendeeChoiceGroup.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Values other than 0 or 1 leave customTeamLogo unchanged but are still passed on to the
    /// headers.
    /// </summary>
    public void SetLogoMode(int value)
    {
        if(value == 0)
        {
            GeneralGameData.Instance.customTeamLogo = false;
        }
        else if(value == 1)
        {
            GeneralGameData.Instance.customTeamLogo = true;
        }
        SetTeamFieldHeadersActive(value);
    }

    /// <summary>
    /// value indexes both teamFieldsHeaders and teamFieldSizes, so it must be a valid index in
    /// each; all headers are hidden first so that exactly one shows.
    /// </summary>
    public void SetTeamFieldHeadersActive(int value)
    {
        foreach(GameObject g in teamFieldsHeaders)
        {
            g.SetActive(false);
        }
        teamFieldsHeaders[value].SetActive(true);

        foreach (BackendTeamManager i in teamInfoPanels)
        {
            if(value == 0)
            {
                i.teamImage.gameObject.SetActive(false);
            }
            else if(value == 1)
            {
                i.teamImage.gameObject.SetActive(true);
            }
            i.GetComponent<RectTransform>().sizeDelta = teamFieldSizes[value];
        }
    }
}
