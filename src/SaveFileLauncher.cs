/*
 * At start, scans the command-line arguments for any whose extension is exactly .gsp,
 * case-sensitive. For each match it stores the path in PlayerPrefs under FileName and loads the
 * categories play scene.
 */
using UnityEngine;
using System.IO;
using System;

public class SaveFileLauncher : MonoBehaviour
{
	void Start()
    {
        string[] files = Environment.GetCommandLineArgs(); //Detects when the game is loaded from an external source
        for (int i = 0; i < files.Length; i++)
        {
            if (Path.GetExtension(files[i]) == ".gsp") LoadGame(files[i]);
        }
    }

    private void LoadGame(string path)
    {
        PlayerPrefs.SetString("FileName", path);
        UnityEngine.SceneManagement.SceneManager.LoadScene(Utility.categoriesPlaySceneName);
    }
}
