using System.IO;
using SFB;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The title menu: a new game of a chosen type is given a package path, and its editor opens.
/// </summary>
public class MainMenuButtons : MonoBehaviour
{
    public OverwriteConfirmationScript overwriteConfirmation;
    private GameTypes _newGameType;

    /// <summary>
    /// Asks where the new game's package goes (gameType is a GameTypes value); an existing file
    /// is only replaced after confirmation.
    /// </summary>
    public void NewGame(int gameType)
    {
        _newGameType = (GameTypes)gameType;
        string path = StandaloneFileBrowser.SaveFilePanel("Create New Game", SavedPathsHandler.GetProjectFolder(),
            "New Game" + Utility.fileAdditions[gameType], Utility.GamePackageFilter());
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        if (File.Exists(path))
        {
            overwriteConfirmation.Activate(this, path);
            return;
        }
        ContinueBackendButton(path);
    }

    public void ContinueBackendButton(string path)
    {
        PlayerPrefs.SetString("FileName", path);
        PlayerPrefs.SetInt("EditingInProgressGame", 0);
        PlayerPrefs.SetInt("ContinueBoard", 0);
        SceneManager.LoadScene(Utility.BackendSceneName(_newGameType));
    }
}
