/*
 * Drives one button in the visual theme picker and defines VisualTheme, which loads a custom theme
 * from a folder on disk. A built-in button is filled at once from an index, sprite and name. A
 * custom button runs a coroutine that polls its VisualTheme each frame until the name read from
 * info.csv and the second image have arrived. Selection lives in GeneralGameData: CheckActive
 * compares the button against it, and a click writes the button's index or folder name there,
 * registers the button with VisualThemeSelectorPanel and pops the ThemePicker state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Backend;
using System.Linq;
using System.IO;

public class ThemeSelectorButton : MonoBehaviour
{
    public Image thumbnailImage;
    public TextMeshProUGUI nameLabel;

    [SerializeField]
    private Image _selectedBorder;

    private int themeIndex;
    private string themeName;
    /// <summary>
    /// Chooses which key identifies the button: themeIndex for built-in themes, themeFolderName for
    /// custom ones.
    /// </summary>
    private bool isCustom;
    public bool isSelectedTheme;

    private string themeFolderName;


    private void OnEnable()
    {
        // The border is recomputed from GeneralGameData each time the button is shown, so it
        // follows the stored selection rather than the last click.
        isSelectedTheme = CheckActive();
        //just in case the customtheme variable got messed up in editmode
        if (isSelectedTheme)
        {
            _selectedBorder.enabled = true;
        }
        else
        {
            _selectedBorder.enabled = false;
        }
    }

    public bool CheckActive()
    {
        bool _isSelectedTheme = false;

        // A button can only match when its kind agrees with the global custom flag, so a built-in
        // button with index 2 stays unselected while a custom theme is active, even if the stored
        // themeIndex is 2.
        if (isCustom == GeneralGameData.Instance.customVisualTheme)
        {
            //if should be custom, check
            if (isCustom)
            {
                if (GeneralGameData.Instance.customVisualThemeName == themeFolderName)
                {
                    _isSelectedTheme = true;
                }
            }
            else
            {
                if (GeneralGameData.Instance.themeIndex == themeIndex)
                {
                    _isSelectedTheme = true;
                }
            }

        }
        return _isSelectedTheme;
    }

    public void SetButtonInfo(int index, Sprite thumbnail, string themeName)
    {
        isCustom = false;
        themeIndex = index;
        thumbnailImage.sprite = thumbnail;
        nameLabel.text = themeName;
    }


    public IEnumerator SetButtonInfo(VisualTheme themeObject)
    {
        isCustom = true;

        // ReadInfo fills the name asynchronously and GetName returns nothing useful until that
        // request finishes, so this loop yields one frame at a time until a non-empty name
        // appears.
        bool waiting = true;

        //wait for the theme object to load (downloads in background)
        while (waiting)
        {
            themeName = themeObject.GetName();
            themeFolderName = themeObject.GetFolder();
            if (!string.IsNullOrEmpty(themeName))
            {
                waiting = false;
            }

            yield return new WaitForEndOfFrame();
        }

        nameLabel.text = themeName;

        waiting = true;
        Texture2D thumbnailTexture = null;

        // Picker themes only load texture slot 1, and GetThumbnailImage returns null until that
        // request has stored it.
        while (waiting)
        {
            thumbnailTexture = themeObject.GetThumbnailImage();
            if (thumbnailTexture != null)
            {
                waiting = false;
            }

            yield return new WaitForEndOfFrame();
        }

        // The sprite covers the whole texture, with a centred pivot and 100 pixels per unit.
        thumbnailImage.sprite = Sprite.Create(thumbnailTexture, new Rect(0, 0, thumbnailTexture.width, thumbnailTexture.height),
            new Vector2(0.5f, 0.5f), 100);
        yield return null;
    }

    /// <summary>
    /// This button should only activate if it can be
    /// </summary>
    public void EditModeThemeButtonClicked()
    {
        if (isCustom)
        {
            GeneralGameData.Instance.customVisualThemeName = themeFolderName;
        }
        else
        {
            GeneralGameData.Instance.themeIndex = themeIndex;
        }

        isSelectedTheme = true;

        GeneralGameData.Instance.customVisualTheme = isCustom;
        // The preview thumbnail compares against activeButton every frame, so assigning it here
        // updates that preview.
        VisualThemeSelectorPanel.Instance.activeButton = this;
        StateManager.PopState(State.ThemePicker);
    }

}


/// <summary>
/// This contains all the necessary info about a theme
/// </summary>
[System.Serializable]
public class VisualTheme
{


    [SerializeField]
    protected string themeName; //name of theme
    [SerializeField]
    protected string themeFolderPath; //theme folder path, only need on PC

    private string folderName;

    [SerializeField]
    public Texture2D[] textures; //this needs texture loading

    [SerializeField]
    private bool _themeError = false;

    /// <summary>
    /// Every assignment logs an error before storing the value, even an assignment of false.
    /// </summary>
    public bool themeError
    {
        get
        {
            return _themeError;
        }

        set
        {
            Debug.LogError("Error with custom theme");
            _themeError = value;

        }
    }

    /// <summary>
    /// Becomes true as soon as any single texture load succeeds, not when all slots are filled.
    /// </summary>
    public bool texturesLoaded = false; // theme is done loading

    private GameTypes _thisGameType;

    private int _typeIndex;

    /// <summary>
    /// Indexed by the result of Utility.GetIndexForGameType; a theme folder must hold exactly this
    /// many png or jpg files, e.g. 35 when that index is 1.
    /// </summary>
    [SerializeField]
    protected int[] expectedImageCount = new int[] { 0, 35, 0, 31, 14 };

    //Folder and file names
    private string infoFileName = "info.csv";
    private string[] imageExtensionTypes = { ".png", ".jpg" };



    [SerializeField]
    protected List<string> imageFilePaths;

    [SerializeField]
    protected string themeDirectoryName;

    /// <summary>
    /// Loads a theme from the specified directory
    /// </summary>
    /// <param name="loadAll"></param>
    public VisualTheme(string pathToDirectory, MonoBehaviour someObject, bool loadAll, GameTypes type)
    {
        if (Directory.Exists(pathToDirectory))
        {
            _thisGameType = type;
            _typeIndex = Utility.GetIndexForGameType(type);
            themeFolderPath = pathToDirectory;
            folderName = new DirectoryInfo(themeFolderPath).Name;
            // Holds the path of the folder that contains the theme folder.
            themeDirectoryName = Path.GetDirectoryName(pathToDirectory);

            // Loading only starts when the image count matches; on a mismatch CheckImageCount has
            // already set themeError.
            if (CheckImageCount())
            {
                someObject.StartCoroutine(ReadInfo($"{themeFolderPath}{Path.DirectorySeparatorChar}{infoFileName}"));
                // The array is sized to the expected count so that each load coroutine writes into
                // its own slot.
                textures = new Texture2D[expectedImageCount[_typeIndex]];

                if (loadAll)
                {
                    for (int i = 0; i < expectedImageCount[_typeIndex]; i++)
                    {
                        someObject.StartCoroutine(LoadTextures(imageFilePaths[i], i));
                    }
                }
                else
                {
                    // Without loadAll only slot 1 is requested, which is the slot
                    // GetThumbnailImage returns; all other slots stay null.
                    someObject.StartCoroutine(LoadTextures(imageFilePaths[1], 1));
                }
            }
        }
    }

    public Texture2D GetTexture(int textureIndex)
    {
        return textures[textureIndex];
    }
    /// <summary>
    /// Searches subfolders too and keeps .png and .jpg in any letter case. Files are sorted by file
    /// name alone using ordinal comparison, so slot order follows names such as 01, 02 regardless
    /// of subfolder, and 'B.png' sorts before 'a.png'.
    /// </summary>
    protected bool CheckImageCount()
    {

        //checks all files with extension png or jpg
        imageFilePaths = Directory.GetFiles(themeFolderPath, "*.*", SearchOption.AllDirectories)
                            .Where(file => imageExtensionTypes.Contains(Path.GetExtension(file).ToLowerInvariant()))
                            .OrderBy(file => Path.GetFileName(file), System.StringComparer.Ordinal)
                            .ToList();

        if (imageFilePaths.Count != expectedImageCount[_typeIndex])
        {
            themeError = true;
            return false;
        }

        return true;
    }

    /// <summary>
    /// This reads on the info.csv. All the CSV theme files in Resources need to come from line 1.
    /// </summary>
    protected IEnumerator ReadInfo(string infoFilePath)
    {
        //this web request loads the url as a string (so, a textfile)
        //we then do the splitting and stuff


        var uri = new System.Uri(infoFilePath);
        // The local file is read through a UnityWebRequest on the file URI built from the path.
        UnityEngine.Networking.UnityWebRequest wr = UnityEngine.Networking.UnityWebRequest.Get(uri);
        yield return wr.SendWebRequest();

        if (wr.isNetworkError || wr.isHttpError)
        {
            Debug.Log(wr.error);
            themeError = true;
            yield break;
        }

        // Only the first line is used, as the theme's display name.
        string[] infoText = wr.downloadHandler.text.Split('\n');
        themeName = infoText[0];

    } //ReadInfo

    protected IEnumerator LoadTextures(string imagePath, int indexOfImage)
    {
        var uri = new System.Uri(imagePath);

        UnityEngine.Networking.UnityWebRequest wr = UnityEngine.Networking.UnityWebRequestTexture.GetTexture(uri);
        yield return wr.SendWebRequest();

        if (wr.isNetworkError || wr.isHttpError)
        {
            Debug.Log(wr.error);
            themeError = true;
            yield break;
        }

        Texture2D tex = UnityEngine.Networking.DownloadHandlerTexture.GetContent(wr);
        // The texture is named after its source path.
        tex.name = imagePath;
        textures[indexOfImage] = tex;
        texturesLoaded = true;
    } //LoadTextures

    public string GetName()
    {
        return themeName;
    }

    public string GetFolder()
    {
        return folderName;
    }

    public Texture2D GetThumbnailImage()
    {
        // A slot at index 1 is only looked at when there are more than two slots, so a theme that
        // expects two or fewer images never returns a thumbnail.
        if (textures.Length > 2)
        {
            if (textures[1] != null)
            {
                return textures[1];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
} //class VisualTheme
