/*
 * Edits one player's name and buzzer key in GeneralGameData's team-by-player tables through two
 * input fields, writing when editing ends. A buzzer change first runs ValidatePlayerRingIn, which
 * rejects null or a single space and strips the same key from every other player by setting it to
 * the invalid marker. The change then asks the parent team panel to refresh all its fields.
 * InitializeParent must run before the first buzzer edit, since that refresh goes through the
 * parent.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class PlayerRingInPanelScript : MonoBehaviour
{
    public TMP_InputField nameField;
    public TMP_InputField buzzerField;

    public int team;

    public int player;

    private readonly string invalidCharacter = "?";

    private PlayerTeamRingInPanelScript parentScript;

    public void InitializeNameField(int teamNumber, int playerNumber)
    {
        team = teamNumber;
        player = playerNumber;
        // Old listeners are removed first, so re-initialising doesn't stack handlers that would
        // write more than once.
        nameField.onEndEdit.RemoveAllListeners();
        nameField.onEndEdit.AddListener(delegate { ChangePlayerName(nameField.text); });

        nameField.text = GeneralGameData.Instance.playerNames[teamNumber, playerNumber];
    }

    public void InitializeBuzzerField(int teamNumber, int playerNumber)
    {
        team = teamNumber;
        player = playerNumber;
        buzzerField.onEndEdit.RemoveAllListeners();
        buzzerField.onEndEdit.AddListener(delegate { ChangePlayerRingIn(buzzerField.text); });

        buzzerField.text = GeneralGameData.Instance.playerBuzzers[teamNumber, playerNumber];
    }

    public void InitializeParent(PlayerTeamRingInPanelScript parent)
    {
        parentScript = parent;
    }

    public void RefreshNameField(int playerNumber)
    {
        nameField.text = GeneralGameData.Instance.playerNames[team, playerNumber];
    }

    public void RefreshBuzzerField(int playerNumber)
    {
        buzzerField.text = GeneralGameData.Instance.playerBuzzers[team, playerNumber];
    }

    public void ChangePlayerRingIn(string value)
    {
        if (!ValidatePlayerRingIn(value))
        {
            // Rejected input stores the invalid marker for this player and shows it in the field
            // too.
            value = invalidCharacter;
            buzzerField.text = value;
        }

        GeneralGameData.Instance.playerBuzzers[team, player] = value;

        parentScript.RefreshPlayerPanels();
    }

    public bool ValidatePlayerRingIn(string testRing)
    {
        Debug.Log(testRing);
        if (testRing == " " || testRing == null)
        {
            return false;
        }

        // Example: if player (0,1) picks key a already held by (2,0), then (2,0) becomes the
        // marker; this player's own cell is skipped.
        for (var x = 0; x < GeneralGameData.Instance.playerBuzzers.GetLength(0); x++)
        {
            for (var y = 0; y < GeneralGameData.Instance.playerBuzzers.GetLength(1); y++)
            {
                if (GeneralGameData.Instance.playerBuzzers[x, y] == testRing)
                {
                    if (x == team && y == player)
                    {
                        Debug.Log(testRing);
                        continue;
                    }

                    GeneralGameData.Instance.playerBuzzers[x, y] = invalidCharacter;
                    Debug.Log(GeneralGameData.Instance.playerBuzzers[x, y]);
                }
            }
        }

        return true;
    }

    public void ChangePlayerName(string name)
    {
        GeneralGameData.Instance.playerNames[team, player] = name;
    }
}
