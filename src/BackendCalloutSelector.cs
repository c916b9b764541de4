/*
 * Lets the user pick an audio file as one team's callout and preview it. The path is stored in
 * GeneralGameData.TeamCalloutPaths at teamIndex, loaded into clip by the SetAudioClip coroutine,
 * and played by PlaySoundButton, which falls back to defaultClip when no clip is loaded. SetUI
 * reads the stored path to choose the label and whether the reset button shows, so it runs after
 * every change to that path.
 */
using SFB;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

public class BackendCalloutSelector : MonoBehaviour
{
    public string defaultText = "DEFAULT SOUND";
    public TextMeshProUGUI label;
    public Button selectButton;
    public Button resetButton;
    public Button playButton;
    public int teamIndex;
    public AudioSource player;

	protected string _folderPath;

	public AudioClip clip;
    public AudioClip defaultClip;

    public void Start()
    {
        playButton.GetComponentInChildren<TextMeshProUGUI>().text = $"PLAY / STOP";
    }

    public void Awake()
	{
		// Awake loads a callout path already stored for this team; with no stored path it only
		// sets the label and reset button.
		if(GeneralGameData.Instance.TeamCalloutPaths[teamIndex] != null)
		{
            StartCoroutine(SetAudioClip(GeneralGameData.Instance.TeamCalloutPaths[teamIndex]));
        }
		else
		{
			SetUI();
		}
	}

	public void SelectSoundFileButton()
	{
        player.Stop();

        string dialogTitle = "Select Audio File";
		string directory = SavedPathsHandler.GetAudioPath();
		ExtensionFilter[] filters = Utility.AudioFileFilter();

		string filepath = "";

		// Single selection (last argument false), so only the first returned path is used; a
		// cancelled dialog leaves filepath empty and the method returns before anything is stored.
		string[] paths = StandaloneFileBrowser.OpenFilePanel(dialogTitle, directory, filters, false);
		if(paths.Length > 0)
		{
			filepath = paths[0];
		}

		if (string.IsNullOrEmpty(filepath))
		{
			return;
		}
        // The folder is saved so the next dialog opens there, and the path is stored before
        // loading so the SetUI call at the end of SetAudioClip shows this file's name.
        SavedPathsHandler.SetAudioPath(Path.GetDirectoryName(filepath));
        GeneralGameData.Instance.TeamCalloutPaths[teamIndex] = filepath;
		StartCoroutine(SetAudioClip(filepath));
	}

	public void ResetSoundButton()
	{
        player.Stop();
        GeneralGameData.Instance.TeamCalloutPaths[teamIndex] = null;
		// With clip cleared, PlaySoundButton plays defaultClip.
		clip = null;
		SetUI();
	}

	public void PlaySoundButton()
	{
		// One button both plays and stops: a press while playing only stops, and the next press
		// starts the current clip from the start.
		if(player.isPlaying)
		{
			player.Stop();
		}
		else
		{
			if (clip == null)
			{
				player.clip = defaultClip;
			}
			else
			{
				player.clip = clip;
			}

			player.Play();
		}
	}

	public void SetUI()
	{
		bool resetActive = false;

		if(GeneralGameData.Instance.TeamCalloutPaths[teamIndex] != null)
		{
			resetActive = true;
			label.text = Path.GetFileNameWithoutExtension(GeneralGameData.Instance.TeamCalloutPaths[teamIndex]);
		}
		else
		{
			label.text = defaultText;
		}

		resetButton.gameObject.SetActive(resetActive);
	}

    public IEnumerator SetAudioClip(string filePath)
    {
		// The local path becomes a file URI, and AudioType.UNKNOWN leaves format detection to
		// Unity. On error only the message is logged, clip keeps its previous value, and SetUI
		// still runs.
		Uri uri = new Uri(filePath);
        using UnityWebRequest wr = UnityWebRequestMultimedia.GetAudioClip(uri, AudioType.UNKNOWN);

        yield return wr.SendWebRequest();

        if (wr.isNetworkError || wr.isHttpError)
            Debug.Log(wr.error);
        else
        {
            clip = DownloadHandlerAudioClip.GetContent(wr);
        }

        SetUI();
    }
}
