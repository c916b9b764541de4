/*
 * Fills the room name field from GeneralGameData.Instance.displayName and writes edits back
 * through SetDisplayName.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SetRoomName : MonoBehaviour
{
    [SerializeField] TMP_InputField roomNameInput;

    public void OnEnable()
    {
        if(roomNameInput != null)
        {
            if(GeneralGameData.Instance.displayName == "New Game") { GeneralGameData.Instance.displayName = null; }

            //if no game name, assume file name is regular name
            string value;
            // With no display name, the saved file name without its extension is used, so
            // "Quiz.gd" shows as "Quiz"; "New Game" counts as no name.
            if (string.IsNullOrEmpty(GeneralGameData.Instance.displayName))
            {
                value = Path.GetFileNameWithoutExtension(PlayerPrefs.GetString("FileName"));
            }
            else
            {
                value = GeneralGameData.Instance.displayName;
            }
            roomNameInput.text = value;
        }
    }

    public void SetDisplayName(string value)
    {
        GeneralGameData.Instance.displayName = value;

    }
}
