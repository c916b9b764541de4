/*
 * Lets the user step through the themes listed in themeFolderNames and shows each theme's
 * thumbnail from Resources under parentThemeFolder. The chosen index is written to
 * GeneralGameData.themeIndex on every step when confirmOnAppear is set, and otherwise only when
 * SetTheme is called. OnEnable starts from the stored index.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ExecuteInEditMode]
public class BackendThemeSetter : MonoBehaviour
{
    [SerializeField]
    public string parentThemeFolder = "Jeo Theme Templates";

    [SerializeField]
    public string[] themeFolderNames;

    [SerializeField]
    public int themeNumber;

    [SerializeField]
    private bool confirmOnAppear = true;

    [SerializeField]
    private Image thumbnailDisplay;

    void OnEnable()
	{
        themeNumber = GeneralGameData.Instance.themeIndex;
        thumbnailDisplay.sprite = GetThumbnail(themeNumber);
    }

	protected virtual Sprite GetThumbnail(int index)
	{
		// Loads parentThemeFolder/<theme folder>/"01 Thumbnail" from Resources; Resources.Load
		// returns null if no such sprite exists.
		return Resources.Load<Sprite>(Path.Combine(parentThemeFolder, themeFolderNames[index], "01 Thumbnail"));
	}

    public void CycleTheme(bool direction)
    {
		if(direction)
		{
            themeNumber++;
            // Wraps forward, e.g. with 4 themes index 3 becomes 0.
            themeNumber %= themeFolderNames.Length;
        }
		else
		{
            themeNumber--;
            // The C# remainder keeps the sign, so -1 % 4 stays -1 and is wrapped to the last index
            // below.
            themeNumber %= themeFolderNames.Length;

			if(themeNumber < 0)
			{
                themeNumber = themeFolderNames.Length - 1;
			}
		}

        if(confirmOnAppear)
		{
            SetTheme();
		}
        thumbnailDisplay.sprite = GetThumbnail(themeNumber);
    }

	public void SetTheme()
	{
        GeneralGameData.Instance.themeIndex = themeNumber;
    }

    public void CheckCustomThemes()
	{
        // Only logs each folder found under the custom theme path plus "AllPlay"; nothing is
        // loaded.
        string[] folderPath = Directory.GetDirectories(Utility.GetCustomThemePath() + "AllPlay");

        foreach(string item in folderPath)
		{
            Debug.Log(item);
		}
	}
}
