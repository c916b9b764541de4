/*
 * Builds the audio-theme dropdown from a CSV text resource, keeps the chosen stock theme or custom
 * track in GeneralGameData, and previews clips through an AudioSource. Awake calls Initialize,
 * which starts InitializeBackground once per component. That coroutine rebuilds clips with
 * ImportCSV, copies the non-hidden ones into shownClips in dropdown order, and puts a "Custom"
 * entry first when custom audio is on. On enable, SetDropDown and SetCustomPanel resync the UI
 * from GeneralGameData. SetCustomAudio picks a file with a native dialog, and SwitchStockCustom
 * flips between the stock and custom panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using System.IO;
using SFB;

public class AudioThemeSetter : MonoBehaviour, InitializeMe
{
    [SerializeField]
    public List<AudioAsset> clips;
    [SerializeField]
    List<AudioAsset> shownClips;
    [SerializeField]
    TMP_Dropdown m_Dropdown;

    [SerializeField]
    AudioSource audioPlayer;

    AudioClip customClip;

    [SerializeField]
    public string parentThemeFolder = "Audio Themes";

    [SerializeField]
    TextAsset _audioFilesList;
    string _CSVFileName = "AudioThemes";

    /// <summary>
    /// Set at the start of InitializeBackground so a second Initialize call does not start another
    /// build.
    /// </summary>
    bool _initialized;

    [SerializeField]
    GameObject stockPanel;
    [SerializeField]
    GameObject customPanel;

    [SerializeField]
    TextMeshProUGUI customTrackLabel;
    [SerializeField]
    string placeholderTrackName = "Import Track";
    [SerializeField]
    RadioButtons sourceRadioButtons;

    void Awake()
    {
        Initialize(this);
    }

    public IEnumerator InitializeBackground(MonoBehaviour initializer)
    {
        _initialized = true;

        // Clearing first keeps a repeated build from stacking duplicate assets and dropdown
        // entries.
        clips.Clear();
        shownClips.Clear();
        m_Dropdown.ClearOptions();

        ImportCSV();
        List<string> clipNames = new List<string>();

        // "Custom" is added before the stock names so it becomes dropdown index 0;
        // SetAudioThemePlay subtracts one to offset it.
        if(GeneralGameData.Instance.customAudio)
        {
            clipNames.Add("Custom");
        }

        foreach (AudioAsset a in clips)
        {
            if (!a.hide)
            {
                clipNames.Add(a.displayName);
                shownClips.Add(a);
            }
        }

        m_Dropdown.AddOptions(clipNames);
        SetDropDown();
        yield return null;
    }

    public void Initialize(MonoBehaviour initializer)
    {
        if(_initialized)
        {
            return;
        }

        // The coroutine runs on the caller's MonoBehaviour, which need not be this component.
        initializer.StartCoroutine(InitializeBackground(initializer));
    }

    private void OnEnable()
    {
        // Skips the resync when the dropdown has no options yet, since there is nothing to select.
        if(m_Dropdown.options.Count>0)
        {
            SetDropDown();
        }
        SetCustomPanel();
    }

    void SetDropDown()
    {
        AudioAsset clipAsset = GetAudioAssetByString(GeneralGameData.Instance.audioTheme);

        if (clipAsset != null)
        {
            // Matches the stored folder name anywhere inside the option text; FindIndex gives -1
            // when no option contains it.
            int valueOfIndex = m_Dropdown.options.FindIndex(item => item.text.Contains(clipAsset._folderName));

            m_Dropdown.SetValueWithoutNotify(valueOfIndex);
        }
        StopAudio();
    }

    public void TestAudio(TextMeshProUGUI itemText)
    {
        AudioAsset currentClipAsset = GetAudioAssetByString(GeneralGameData.Instance.audioTheme);
        // Plays the asset for the stored theme; the itemText argument is not read.
        audioPlayer.clip = currentClipAsset.clip;
        audioPlayer.Play();
    }

    public AudioAsset GetAudioAssetByString(string clipName)
    {
        // Returns the first asset whose display name contains clipName, or null when none does, so
        // a short name can match a longer one.
        return clips.Find(item => item.displayName.Contains(clipName));
    }

    public void StopAudio()
    {
        audioPlayer.Stop();
    }

    public void SetAudioTheme(int value)
    {
        GeneralGameData.Instance.audioTheme = shownClips[value]._folderName;
        StopAudio();
    }

    public void SetAudioThemePlay(int value)
    {
        // With custom audio on, value 0 ("Custom") becomes -1 and selects the custom timer clip,
        // while value 3 becomes 2 and picks shownClips[2].
        if(GeneralGameData.Instance.customAudio)
        {
            value--;
        }

        if (value >= 0)
        {
            GeneralGameData.Instance.audioTheme = shownClips[value]._folderName;
            GeneralGameplayManager.Instance.SetTimerClip(false);
        }
        else
        {
            GeneralGameplayManager.Instance.SetTimerClip(true);
        }
    }

    public void SetCustomAudio()
    {
        // UI interaction stays off while the native dialog is open and is restored before any
        // early return.
        MainCanvasScript.SetInteract(false);
        string header = "Select Audio File";
        string path = SavedPathsHandler.GetAudioPath();
        ExtensionFilter[] extensions = Utility.AudioFileFilter();

        string file = "";
        // Single-file selection; a cancelled dialog gives an empty array, leaving file empty.
        string[] filePath = StandaloneFileBrowser.OpenFilePanel(header, path, extensions, false);
        if (filePath.Length != 0)
        {
            file = filePath[0];
        }

        MainCanvasScript.SetInteract(true);

        // On cancel, the stored path, saved folder and label stay as they were.
        if (string.IsNullOrEmpty(file))
        {
            return;
        }

        GeneralGameData.Instance.customAudioPath = file;
        

        // Remembers the folder so the next dialog opens there.
        SavedPathsHandler.SetAudioPath(Path.GetDirectoryName(file));

        string fileName = Path.GetFileNameWithoutExtension(file);
        customTrackLabel.text = fileName;
    }
    public void PreviewAudio(int value)
    {
        audioPlayer.Stop();
        // Preview finds the asset by the option's visible text through GetAudioAssetByString.
        string givenName =  m_Dropdown.options[value].text;
        audioPlayer.clip = GetAudioAssetByString(givenName).clip;
        audioPlayer.Play();
    }

    public void SwitchStockCustom()
    {
        GeneralGameData.Instance.customAudio = !GeneralGameData.Instance.customAudio;
        SetCustomPanel();
    }

    void SetCustomPanel()
    {
        if (stockPanel != null)
        {
            stockPanel.gameObject.SetActive(!GeneralGameData.Instance.customAudio);
        }

        if (customPanel != null)
        {
            customPanel.gameObject.SetActive(GeneralGameData.Instance.customAudio);
        }

        if (GeneralGameData.Instance.customAudio)
        {
            // With no stored path, the label falls back to the placeholder text.
            string trackName = Path.GetFileNameWithoutExtension(GeneralGameData.Instance.customAudioPath);
            if (string.IsNullOrEmpty(trackName))
            {
                trackName = placeholderTrackName;
            }

            if (customTrackLabel != null)
            {
                customTrackLabel.text = trackName;
            }
            
            if (sourceRadioButtons != null)
            {
                // Radio index 1 stands for the custom source and index 0 for stock; no-notify
                // avoids firing the toggle's callbacks.
                sourceRadioButtons.SetActiveToggleNoNotify(1);
            }
        }
        else
        {
            if (sourceRadioButtons != null)
            {
                sourceRadioButtons.SetActiveToggleNoNotify(0);
            }
        }
    }

    public void ImportCSV()
    {
        // Loads the CSV from a Resources folder by name.
        _audioFilesList = Resources.Load<TextAsset>(_CSVFileName);

        string[] lines = _audioFilesList.text.Split('\n');

        for (int i = 0; i < lines.Length; i++)
        {
            // Reading stops at the first empty line, so a trailing newline ends the loop and any
            // rows after a blank line are ignored.
            if (string.IsNullOrEmpty(lines[i]))
            {
                break;
            }
            else
            {
                // Each row is split into comma fields and passed with the parent folder and its
                // row number.
                AudioAsset a = new AudioAsset(lines[i].Split(','), parentThemeFolder, i);
                clips.Add(a);
            }
        }
        // Orders assets by their index field, which sets the order in shownClips and the dropdown.
        clips.Sort((x, y) => x.index.CompareTo(y.index));
    }
}
