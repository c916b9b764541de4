/*
 * Builds the theme picker: one button per built-in theme listed in themeFolderNames, loaded from
 * Resources, and one per subfolder of the custom theme folder for the current game type.
 * Initialize runs once and registers the static Instance; a background coroutine then waits for
 * BackendManager, derives folder names from the target game type and creates both sets of buttons.
 * Built-in and custom buttons share one list, which FindActiveButton searches. SetThemeSourceMode
 * switches which panel is visible and writes the choice to GeneralGameData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;
using Backend;

[ExecuteInEditMode]
public class VisualThemeSelectorPanel : MonoBehaviour, InitializeMe
{
    [SerializeField]
    RadioButtons sourceToggleGroup;

    [SerializeField]
    ThemeSelectorButton themeButtonPrefab;

    [SerializeField]
    private bool _initialized;


    [SerializeField]
    public string[] themeFolderNames;

    private string currentBuiltInGameTypeFolderName;
    private string currentCustomGameTypeFolderName;
    /// <summary>
    /// Indexed by the integer value of GameTypes, e.g. a value of 2 selects Feud.
    /// </summary>
    private string[] gameFolderNames = { "", "Categories", "Feud", "AllPlay", "RWP" };

    [SerializeField]
    private GameTypes thisGameType;
    [SerializeField]
    private List<ThemeSelectorButton> builtInThemeButtons;
    private static VisualThemeSelectorPanel _instance;

    [SerializeField]
    private RectTransform _customButtonPanel;
    [SerializeField]
    private RectTransform _builtInButtonPanel;

    [SerializeField]
    private List<VisualTheme> _customThemes;

    private bool _hasCustomFolder;

    public ThemeSelectorButton activeButton;
    public static VisualThemeSelectorPanel Instance
    {
        get
        {
            return _instance;
        }

        set
        {
            _instance = value;
        }
    }

    public void Initialize(MonoBehaviour initializer)
    {
        if(_initialized)
            return;

        Instance = this;
        initializer.StartCoroutine(InitializeBackground(initializer));
    }

    public IEnumerator InitializeBackground(MonoBehaviour initializer)
    {
        // The flag is set before the wait, so a second Initialize call made while this coroutine
        // is still waiting returns early.
        _initialized = true;
        while (BackendManager.Instance == null)
            yield return new WaitForEndOfFrame();

        thisGameType = BackendManager.Instance.targetGameType;
        currentCustomGameTypeFolderName = gameFolderNames[(int)thisGameType];
        // For example, for Feud this gives Visual Themes/Feud, relative to Resources.
        currentBuiltInGameTypeFolderName = "Visual Themes" + Path.DirectorySeparatorChar + currentCustomGameTypeFolderName;

        _hasCustomFolder = CheckForCustomThemeFolder(initializer);
        initializer.StartCoroutine(MakeBuiltInThemeArray());

        if (_hasCustomFolder)
        {
            initializer.StartCoroutine(MakeCustomArray(initializer));
        }

        yield return null;
    }

    void OnEnable()
    {
        bool goCustom = GeneralGameData.Instance.customVisualTheme;

        // Without a custom folder the built-in source is forced, whatever GeneralGameData says.
        if (!_hasCustomFolder)
        {
            goCustom = false;
        }

        SetThemeSourceMode(goCustom);


    }


    public bool CheckForCustomThemeFolder(MonoBehaviour initializer)
    {
        // The two parts are joined by plain concatenation, so the path returned by
        // GetCustomThemePath must already end with a separator.
        string customFolder = Utility.GetCustomThemePath() + currentCustomGameTypeFolderName;

        if (Directory.Exists(customFolder))
        {
            sourceToggleGroup.gameObject.SetActive(true);

            string[] directories = Directory.GetDirectories(customFolder);
            foreach (string dir in directories)
            {
                // Only the thumbnail is loaded here. When themeError is read, only the image-count
                // check has run; load failures are flagged later by the coroutines.
                VisualTheme info = new VisualTheme(dir, initializer, false, thisGameType);
                if (!info.themeError)
                    _customThemes.Add(info);
            }
            return true;
        }
        else
        {
            sourceToggleGroup.gameObject.SetActive(false);
            return false;
        }
    }

    public IEnumerator MakeBuiltInThemeArray()
    {

        for (int i = 0; i < themeFolderNames.Length; i++)
        {


            //Generate theme list based on number of folders found:
            ThemeSelectorButton btnTmp = Instantiate(themeButtonPrefab, _builtInButtonPanel);

            //Set button info
            Sprite thumbnail = GetThumbnail(i);
            string themeName = GetName(i);
            btnTmp.SetButtonInfo(i, thumbnail, themeName);
            builtInThemeButtons.Add(btnTmp);
        }
        yield return null;
    }

    public IEnumerator MakeCustomArray(MonoBehaviour initializer)
    {
        for (int i = 0; i < _customThemes.Count; i++)
        {


            //Generate theme list based on number of folders found:
            ThemeSelectorButton btnTmp = Instantiate(themeButtonPrefab, _customButtonPanel);

            initializer.StartCoroutine(btnTmp.SetButtonInfo(_customThemes[i]));

            //Set button info
            builtInThemeButtons.Add(btnTmp);
        }

        yield return null;
    }

    public void SetThemeSourceMode(bool custom)
    {
        GeneralGameData.Instance.customVisualTheme = custom; //turns true if custom, false if built in
        if (custom)
        {
            // Index 1 is the custom option and index 0 the built-in one, matching the flag written
            // above.
            sourceToggleGroup.SetActiveToggleNoNotify(1);
        }
        else
        {
            sourceToggleGroup.SetActiveToggleNoNotify(0);
        }

        _customButtonPanel.gameObject.SetActive(custom);
        _builtInButtonPanel.gameObject.SetActive(!custom);
    }


    protected virtual Sprite GetThumbnail(int index)
    {
        // Loads the sprite named 01 Thumbnail from the theme's folder under Resources.
        return Resources.Load<Sprite>(Path.Combine(currentBuiltInGameTypeFolderName, themeFolderNames[index], "01 Thumbnail"));
    }

    protected virtual string GetName(int index)
    {
        // The first line of the theme's info text asset is used as its display name.
        return Resources.Load<TextAsset>(Path.Combine(currentBuiltInGameTypeFolderName, themeFolderNames[index], "info")).text.Split('\n')[0];
    }

    public ThemeSelectorButton FindActiveButton()
    {
        // Returns the first button whose CheckActive is true and records it as activeButton;
        // returns null if none matches.
        for (int i = 0; i < builtInThemeButtons.Count; i++)
        {
            if (builtInThemeButtons[i].CheckActive())
            {
                activeButton = builtInThemeButtons[i];
                return builtInThemeButtons[i];
            }
        }

        return null;
    }


}
