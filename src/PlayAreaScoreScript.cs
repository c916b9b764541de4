/*
 * Drives one team's score box on the play screen and links it to that team's row on the control
 * screen, so the score and name labels, the dim overlay and the checkmark mirror onto that row.
 * Both Initialize overloads do the same wiring: one reads the name and colour from shared game
 * data by number, the other from a TeamClass. Each also initializes the control row, resets the
 * checkmark, dots and name plate, and orders the box by team number.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayAreaScoreScript : MonoBehaviour
{
    public int teamNumber = 0;

    public GameObject checkmark;

    public GameObject dot;

    public Image playerNamePlate;
    public Image teamNamePlate;

    public OverlayColorChangerScript scoreOverlay;
    public Image scoreInsert;
    public Image border;
    
    public ScoreBoardChangeLabel teamScore;
    public ScoreBoardChangeLabel teamName;

    public ScoreGlowScript glow;
   
    public ContolTeamSetupScript controlScoreBox;

    public void Initialize(bool teamActive, int number, ContolTeamSetupScript controlScore)
    {
        controlScoreBox = controlScore;
        teamNumber = number;
    
        // teamNumber indexes the shared name and colour lists, so it must be below their lengths.
        string thisTeamName = GeneralGameData.Instance.teamNames[teamNumber];

        border.color = GeneralGameData.Instance.TeamColors[teamNumber];

        teamScore.controlUIScoreLabel = controlScoreBox.teamScore;
        teamName.controlUIScoreLabel = controlScoreBox.teamName;

        scoreOverlay.otherImage = controlScoreBox.scoreDim;

        glow.Assign(teamNumber);

        if (!teamActive)
        {
            // An inactive team still gets its links and control row set up; only the score labels
            // are hidden and the name label is left unchanged.
            teamScore.SetBothActive(false);
        }
        else
        {
            teamScore.SetBothActive(true);
            teamName.ChangeLabel(thisTeamName);
        }


        controlScoreBox.Initialize(teamNumber, thisTeamName, teamActive);

        checkmark.GetComponent<BothActive>().other = controlScoreBox.checkMark.gameObject;

        checkmark.GetComponent<BothActive>().SetActive(false);

        playerNamePlate.gameObject.SetActive(false);


        // Passing 0 as control hides the control row's dot as well as the play dot.
        SetActiveTeamDisplay(false, 0);


        transform.SetSiblingIndex(teamNumber);
    }

    public void Initialize(bool teamActive, TeamClass team, ContolTeamSetupScript controlScore)
    {
        controlScoreBox = controlScore;
        teamNumber = team.TeamNumber;

        string thisTeamName = team.TeamName;

        border.color = team.teamColor;

        teamScore.controlUIScoreLabel = controlScoreBox.teamScore;
        teamName.controlUIScoreLabel = controlScoreBox.teamName;

        scoreOverlay.otherImage = controlScoreBox.scoreDim;

        glow.Assign(teamNumber);

        if (!teamActive)
        {
            teamScore.SetBothActive(false);
        }
        else
        {
            teamScore.SetBothActive(true);
            teamName.ChangeLabel(thisTeamName);
        }


        controlScoreBox.Initialize(team, teamActive);

        checkmark.GetComponent<BothActive>().other = controlScoreBox.checkMark.gameObject;

        checkmark.GetComponent<BothActive>().SetActive(false);

        playerNamePlate.gameObject.SetActive(false);

        SetActiveTeamDisplay(false, 0);

        transform.SetSiblingIndex(teamNumber);
    }

    //Used to get the GameObject with a specific name (used for custom settings)
    GameObject getChildObject(string withName)
    {
        // The list includes this object's own transform, and the first match found is returned, or
        // null if none matches.
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.gameObject.name == withName)
            {
                return child.gameObject;
            }
        }

        return null;
    }

    public void SetScoreTextPosition(Vector2 position)
    {
        teamScore.transform.GetComponent<RectTransform>().anchoredPosition = position;
    }
    public void SetNameTextPosition(Vector2 position)
    {
        teamName.transform.GetComponent<RectTransform>().anchoredPosition = position;
    }

    public void SetTeamNameFont(TMP_FontAsset customFont)
    {
        teamName.GetComponent<TMP_Text>().font = customFont;
        teamScore.GetComponent<TMP_Text>().font = customFont;
    }

    public void SetRingIn(bool rungIn)
    {

        if (rungIn)
        {
            // The ring-in indicator shown or hidden here belongs to the control row, not to this
            // play-side box.
            controlScoreBox.activeIndicator.gameObject.SetActive(true);
        }
        else
        {
            controlScoreBox.activeIndicator.gameObject.SetActive(false);
        }
    }

    public void SetActiveTeamDisplay(bool value)
    {
        dot.SetActive(value);
        // This overload always shows the control dot, in the active or inactive colour, and never
        // hides it.
        controlScoreBox.SimpleSetDot(value);
    }

    //If Control is Null, activates the PLay side dot and returns. Otherwise, set the control dot as well
    public void SetActiveTeamDisplay(bool play, int? control)
    {
        dot.SetActive(play);

        // Null leaves the control dot as it is; a value goes through SetControlDot's 0, 1 and 2
        // states.
        if (control != null)
        {
            controlScoreBox.SetControlDot((int)control);
        }
    }

    public void SetDotPosition(Vector2 newPosition)
    {
         dot.GetComponent<RectTransform>().anchoredPosition = newPosition;
    }
}
