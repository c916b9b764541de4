/*
 * Binds each child panel to this team, using its array index as the player number. On refresh it
 * reloads every panel's buzzer and name fields from the shared game data, because a buzzer change
 * may have cleared another player's key.
 */
using UnityEngine;

public class PlayerTeamRingInPanelScript : MonoBehaviour
{
    public PlayerRingInPanelScript[] playerRingInPanels;

    public void InitializePlayerPanels(int team)
    {
        for (var x = 0; x < playerRingInPanels.Length; x++)
        {
            playerRingInPanels[x].InitializeBuzzerField(team, x);
            playerRingInPanels[x].InitializeNameField(team, x);
            playerRingInPanels[x].InitializeParent(this);
        }
    }

    public void RefreshPlayerPanels()
    {
        for (var x = 0; x < playerRingInPanels.Length; x++)
        {
            playerRingInPanels[x].RefreshBuzzerField(x);
            playerRingInPanels[x].RefreshNameField(x);
        }
    }
}
