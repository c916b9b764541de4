/*
 * Loads a visual theme's sprites and fonts, either from built-in Resources folders or from a
 * user's custom theme folder, and hands them to the subclass's SetImages. Initialize works out the
 * game type's folder names and rewrites themeFolderNames into Resources-relative paths. SetTheme
 * chooses custom or built-in, falls back to built-in theme 0 when the custom theme reports an
 * error, and returns the chosen theme's name. Custom textures load asynchronously, so sprites are
 * built from them only once loading is done.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public abstract class PlayThemeSetter : MonoBehaviour
{
    [SerializeField]
    public string[] themeFolderNames;
    [SerializeField]
    public GameTypes thisGameType;
	[SerializeField]
	public Sprite[] sprites; //pre-loaded sprites for running in Editor does not update sprite properties
	[SerializeField]
	public bool presetNormalTheme;
	[SerializeField]
	public int themeNumber;
	[SerializeField]
	public TMP_FontAsset[] customFont;

    /// <summary>
    /// Indexed by the integer value of GameTypes, so the entries must follow the enum's order.
    /// </summary>
    private string[] gameFolderNames = {"", "Categories", "Feud", "AllPlay", "RWP"};

    [SerializeField]
    protected VisualTheme customThemeObject;

    //the built in general game type folder name, relative to Resources folder
    [SerializeField]
    protected string _currentBuiltInGameTypeFolderName;

    //the custom, user created general game type folder name, relative to Visual Themes/Custom Themes folder
    [SerializeField]
    protected string _currentCustomGameTypeFolderName;


    protected string _activeThemeName;

    /// <summary>
    /// Found in the scene on first access if nothing has set it; Initialize later assigns the
    /// instance that initialised.
    /// </summary>
    public static PlayThemeSetter Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayThemeSetter>();
            }

            return _instance;
        }
        set { _instance = value; }
    }

    private static PlayThemeSetter _instance;
    private bool _initialized;

    public abstract void SetImages();

    // Use this for initialization
    void Start ()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (_initialized) return;
        
        // The game type of the loaded game overrides the one set in the Inspector.
        thisGameType = GeneralGameData.Instance.GameType;
        
        Instance = this;

        // Example: a game type with value 2 gives "Feud", and the built-in folder becomes "Visual
        // Themes" + separator + "Feud".
        _currentCustomGameTypeFolderName = gameFolderNames[(int) thisGameType];
        _currentBuiltInGameTypeFolderName = "Visual Themes" + Path.DirectorySeparatorChar + _currentCustomGameTypeFolderName; 

        //contains the prefix folders in the path string
        for (int i = 0; i < themeFolderNames.Length; i++)
        {
            themeFolderNames[i] = Utility.FixMacPathSlash(themeFolderNames[i]);
            // Only the last segment of each entry is kept, so "X/Blue" becomes "Visual
            // Themes/Feud/Blue" for a Feud game.
            themeFolderNames[i] = Path.Combine(_currentBuiltInGameTypeFolderName, Path.GetFileName(themeFolderNames[i]));
        }

        _initialized = true;
    }
	
	public string SetTheme (int i = 0) {
        
        // Called again because SetTheme can run before Start; the _initialized flag makes the
        // repeat a no-op.
        Initialize();
		
        if (GeneralGameData.Instance.customVisualTheme)
        {
			var ThemePath = Utility.GetCustomThemePath();
            // Joined by concatenation, so the custom theme root must already end with a directory
            // separator.
            string path = ThemePath + _currentCustomGameTypeFolderName + Path.DirectorySeparatorChar + GeneralGameData.Instance.customVisualThemeName;
            customThemeObject = new VisualTheme(path, this, true, thisGameType);
            if (customThemeObject.themeError == true)
            {
                SetNormalTheme(0);
                _activeThemeName = themeFolderNames[0];
            }
            else
            {
                // The name is returned at once, but the sprites are only applied when the
                // coroutine finishes.
                StartCoroutine(SetCustomTheme());
                _activeThemeName = customThemeObject.GetName();
            }
        }
        else
        {
			// An index past the end falls back to the first theme.
			if(i >= themeFolderNames.Length){
				i = 0;
			}
			// A preset theme ignores i and uses themeNumber.
			if(!presetNormalTheme){
			    SetNormalTheme(i);
			    _activeThemeName = themeFolderNames[i];
			}else{
                SetNormalTheme(themeNumber);
                _activeThemeName = themeFolderNames[themeNumber];
            }
        }

        return _activeThemeName;
	}

	private IEnumerator SetCustomTheme()
	{
        // Polls once per frame until the custom theme reports its textures as loaded.
        while (!customThemeObject.texturesLoaded)
        {
            yield return new WaitForEndOfFrame();
        }

	    sprites = new Sprite[customThemeObject.textures.Length];
        for (int i = 0; i < customThemeObject.textures.Length; i++)
        {
	        var texture = customThemeObject.textures[i];
            // Uses a centre pivot at 100 pixels per unit. The texture name is copied so
            // GetIndexOfSpritesElement can match on it.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
            sprite.name = texture.name;
            sprites[i] = sprite;
        }
        
        SetImages();
	}

    private void SetNormalTheme(int index)
    {
	    // LoadAll picks up every sprite and font asset under that Resources folder.
	    sprites = Resources.LoadAll<Sprite>(themeFolderNames[index]);
	    customFont = Resources.LoadAll<TMP_FontAsset>(themeFolderNames[index]);
        SetImages();
    }

    public int GetIndexOfSpritesElement(int elementNumber)
    {
        var stringNumber = elementNumber.ToString();
        // The number is used as a regex that matches anywhere in the name. Element 1 matches "1",
        // "10" and "13", so the first such sprite in array order wins. Returns -1 if no name
        // matches.
        return System.Array.FindIndex(sprites, s => new System.Text.RegularExpressions.Regex(stringNumber).Match(s.name).Success);
    }
}
