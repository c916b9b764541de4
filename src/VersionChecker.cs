/*
 * Shows the app version on the title screen and offers an update when a remote JSON file names a
 * newer version. The PlayerPrefs key latestversion holds the newest version the player has seen.
 * Start raises it to at least the built-in version, CheckVersion prompts when the remote value is
 * higher, and SkipVersion stores the remote value so the prompt stays away until a higher one
 * appears. In the editor, Update stamps a build date and can bump the beta letter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using ActionQuiz.ResponseObjects;
using System;

[ExecuteInEditMode]
public class VersionChecker : MonoBehaviour
{

    /// <summary>
    /// When the environment variable is set, its value replaces the default update location.
    /// </summary>
    public readonly Uri version_url = new Uri(Environment.GetEnvironmentVariable("QUIZ_UPDATE_URL") ?? "https://updates.example/appversion.json");

    public string currentversion = "1.0.00";
    private string latestversion;

    public GameObject versionPanel;

    public TextMeshProUGUI titleVersionText;

    [SerializeField]
    private TextMeshProUGUI _buildDate;

    public string versionDownloadURL;

    [SerializeField]
    private bool _betaBuild;
    [SerializeField]
    private char _betaLetter;
    [SerializeField]
    private bool _incrementBetaLetter; //This exists to easily differentiate between beta builds

    internal IEnumerator CheckVersion()
    {
        UploadHandler uploadHandler = new UploadHandlerRaw(null);
        DownloadHandler downloadHandler = new DownloadHandlerBuffer();
        UnityWebRequest wr = new UnityWebRequest(version_url, "GET", downloadHandler, uploadHandler);

        yield return wr.SendWebRequest();


        if (!wr.isNetworkError && !wr.isHttpError)
        {

            // The response is parsed with JsonUtility, so it needs a latestversion field matching
            // VersionObject.
            VersionObject resp = JsonUtility.FromJson<VersionObject>(wr.downloadHandler.text);
            latestversion = resp.latestversion;

            // Prompts only when the remote version is strictly higher than the stored one, so a
            // version the player skipped is not offered again.
            if (CompareVersions(PlayerPrefs.GetString("latestversion"), latestversion))
            {
                PromptNextVersion();
            }

        }
    }

    public void Start()
    {
        PlayerPrefs.SetString("currentversion", currentversion);

        if (string.IsNullOrEmpty(PlayerPrefs.GetString("latestversion")))
        {
            PlayerPrefs.SetString("latestversion", currentversion);
        }
        // For example, a stored 1.0.00 with currentversion 1.0.02 is raised to 1.0.02, so the
        // title never shows a version below the build.
        if(CompareVersions(PlayerPrefs.GetString("latestversion"), currentversion))
        {
            PlayerPrefs.SetString("latestversion", currentversion);
        }
        
       
        if (!_betaBuild)
        {
            titleVersionText.text = $"v{PlayerPrefs.GetString("latestversion")}";
            _buildDate.gameObject.SetActive(false);
        }
        else
        {
            titleVersionText.text = $"v{PlayerPrefs.GetString("latestversion")}{_betaLetter}";
            _buildDate.gameObject.SetActive(true);
        }
        StartCoroutine(CheckVersion());
    }

    public void PromptNextVersion()
    {
        versionPanel.SetActive(true);
    }


    public void SkipVersion()
    {
        
            PlayerPrefs.SetString("latestversion", this.latestversion);
            versionPanel.SetActive(false);
        
    }

    /// <summary>
    /// Returns true only when current is strictly lower than check. System.Version compares each
    /// numeric part, so 1.0.9 counts as lower than 1.0.10, and strings it cannot parse throw.
    /// </summary>
    public bool CompareVersions(string current, string check)
    {
        var _current = new System.Version(current);
        var _check = new System.Version(check);

        if (_current.CompareTo(_check) < 0)
        {
            return true;
        }

        return false;
    }


    public void GetNextVersion()
    {
        versionPanel.SetActive(false);
        Application.OpenURL(versionDownloadURL);

    }

    public void NoThanks()
    {
        versionPanel.SetActive(false);
    }

    void Update()
    {
        // The component runs in edit mode, and this early return limits the rest of Update to the
        // editor.
        if(Application.isPlaying)
        {
            return;
        }

        // Each time the inspector flag is ticked the letter advances once, e.g. 'a' to 'b',
        // because the flag is cleared right after.
        if(_betaBuild && _incrementBetaLetter)
        {
            _betaLetter++;
        }
        _incrementBetaLetter = false;
        _buildDate.text = DateTime.Now.ToString();

    }
    
}


[System.Serializable]
public class VersionObject
{
    public string latestversion = "1.0.00";
    public string higherversionfortestinng = "1.0.01";
}


public class VersionResponse : Response<VersionObject>
{
    public VersionResponse(string errors, bool successful, VersionObject info) : base(errors, successful, info)
    {
    }
}
