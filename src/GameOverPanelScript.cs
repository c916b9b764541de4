/*
 * Shows the end screen: joins the winning team names with " & ", plays the end fanfare and reveals
 * the title button if one is assigned.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelScript : MonoBehaviour
{
    public TextMeshProUGUI label;
    public string genericText = "Congratulations ";

    public Image panelTeamImage;
    public Image panelBackground;

    public Button titleButton;

    public void SetEnding(List<TeamClass> winningTeams)
    {
        gameObject.SetActive(true);
        string names = "";

        for(int i = 0; i < winningTeams.Count; i++)
        {
            names += (winningTeams[i].TeamName);

            // The separator goes only between names, so Red, Blue and Green give "Red & Blue &
            // Green"; an empty list leaves the label empty.
            if(i+1<winningTeams.Count)
            {
                names += " & ";
            }
        }
        label.text = (names);

        AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.endFanfare);

        if (titleButton != null)
        {
            titleButton.gameObject.SetActive(true);
        }
    }
}
