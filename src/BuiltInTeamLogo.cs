/*
 * Shows one team's colour and name by looking the team up by index in the shared gameplay
 * manager's team list.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuiltInTeamLogo : MonoBehaviour
{
    public Image baseImage;
    public Image colorImage;
    public TextMeshProUGUI teamLabel;

    public void SetTeam(int teamNumber)
    {
        colorImage.color = GeneralGameplayManager.Instance.teams[teamNumber].teamColor;
        teamLabel.text = GeneralGameplayManager.Instance.teams[teamNumber].TeamName;
    }
}
