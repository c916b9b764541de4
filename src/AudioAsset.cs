using System;
using System.IO;
using UnityEngine;
/// <summary>
/// The container for all the transition audio assets.
/// </summary>
[Serializable]
public class AudioAsset
{
    //The index of the asset for the Sound Theme.
    #region Index Fields
    public int index;
    public string _folderName;
    private string _fileName = "Timer_loop";
    private string _hideText = "hide";
    #endregion

    #region Display Fields
    //The audio clip to be loaded from the file.
    public AudioClip clip;
    //The name of the audio clip to be displayed in the game's inspector.
    public string displayName = "Clip";
    public bool hide;
    #endregion

    #region Constructor
    //Creates a new transition asset.
    public AudioAsset(string[] text, string parentThemeFolder, int index)
    {
        this.index = index;
        _folderName = text[0];
        if(text[1].Contains(_hideText))
        {
            hide = true;
        }
        this.displayName = text[2];

        string clipFullName = parentThemeFolder + "/" + _folderName + "/" + _fileName;
        clip = Resources.Load<AudioClip>(clipFullName);
    }
    #endregion
}
