/*
 * Shows an overwrite prompt for a save path. It fills %f and %d in the message template with the
 * file name and the folder. On confirmation it hides itself and hands the path on. One Activate
 * overload takes the path and caller from a main-menu button and pushes the ConfirmSave state. The
 * other reads the path from the TempPath preference. ConfirmOverwrite prefers the stored main-menu
 * caller and otherwise falls back to the backend manager singleton.
 */
using System.IO;
using Backend;
using TMPro;
using UnityEngine;

public class OverwriteConfirmationScript : MonoBehaviour
{
    public string message = "File %f already exists at %d. Overwrite file?";
    public TextMeshProUGUI textObject;

    public string saveFileLocation;

    public MainMenuButtons mainMenuButtonsObject;

    public void ChangeMessage(string fileString, string directoryString)
    {
        var newMessage = message.Replace("%f", fileString);
        newMessage = newMessage.Replace("%d", directoryString);

        textObject.text = newMessage;
    }

    public void ConfirmOverwrite()
    {
        gameObject.SetActive(false);
        // The parameterless Activate leaves any caller set by an earlier Activate in place, so
        // that caller still takes this branch.
        if (mainMenuButtonsObject != null)
        {
            mainMenuButtonsObject.ContinueBackendButton(saveFileLocation);
        }
        else if (BackendManager.Instance != null)
        {
            BackendManager.Instance.SaveFinish(saveFileLocation);
        }
    }

    public void Activate(MainMenuButtons referringObject, string textString)
    {
        gameObject.SetActive(true);
        StateManager.PushState(State.ConfirmSave);

        saveFileLocation = textString;

        mainMenuButtonsObject = referringObject;
        ChangeMessage(Path.GetFileName(saveFileLocation),
            Path.GetDirectoryName(saveFileLocation));
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        saveFileLocation = PlayerPrefs.GetString("TempPath", "");

        ChangeMessage(Path.GetFileName(saveFileLocation),
            Path.GetDirectoryName(saveFileLocation));
    }
}
