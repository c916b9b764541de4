using System.IO;
using UnityEngine;

/// <summary>
/// The folders the file dialogs open in, remembered in PlayerPrefs; the games folder until one is
/// chosen.
/// </summary>
public static class SavedPathsHandler
{
    static string Get(string key)
    {
        string path = PlayerPrefs.GetString(key);
        return Directory.Exists(path) ? path : Utility.GSPGamesFolder();
    }

    public static string GetProjectFolder() { return Get("ProjectFolder"); }
    public static string GetPDFDirectory() { return Get("PDFDirectory"); }
    public static string GetImagePath() { return Get("ImagePath"); }
    public static void SetImagePath(string path) { PlayerPrefs.SetString("ImagePath", path); }
    public static string GetAudioPath() { return Get("AudioPath"); }
    public static void SetAudioPath(string path) { PlayerPrefs.SetString("AudioPath", path); }
}
