/*
 * Holds the settings of one game (teams, buzzers, colours, timers, media paths and themes) in a
 * lazily created static instance, and saves and loads them as a zip archive. Saving runs Save,
 * SaveColors and PackSave, then SerializeSaveLoad.Save with OnSave as its callback; OnSave calls
 * PackageGameSpecificFiles, which copies media into a hidden temp folder and compresses it.
 * Loading unzips into another temp folder, deserializes the chosen .gd file, makes it the new
 * Instance and redirects media paths into that folder. NonSerialized fields such as the team
 * colours and the cached PDF are rebuilt after a load.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Paroxe.PdfRenderer;
using UnityEngine;

[Serializable]
public class GeneralGameData
{

    /// <summary>
    /// Name under which the serialized data is written inside the temp save folder; when loading,
    /// any .gd file whose name is not excluded is accepted, not only this name.
    /// </summary>
    [NonSerialized] protected readonly static string _fileName = "GameData.gd";
    /// <summary>
    /// Path.Combine with a single element returns that element, so the default save path is the
    /// save folder itself until CheckLoad replaces it from the "FileName" pref.
    /// </summary>
    [NonSerialized] string _savePath = Path.Combine(new[] { Utility.GetSaveFolder() });

    public string displayName;


    /// <summary>
    /// Cached document opened from the PDF path; it is not serialized, so after a load it is
    /// reopened by the pdfFilePath setter or lazily by ThisPDF.
    /// </summary>
    [NonSerialized] PDFDocument _thisPDF = null;

    public KeypadLogin loginType = KeypadLogin.Email;

    /// <summary>
    /// Serialized with the data and compared in CheckGameType to decide whether a file belongs to
    /// the current game type.
    /// </summary>
    GameTypes _gameType;

    public string gameName = "New Game";
    public System.Version gameVersion = new System.Version("0.0");

    public bool numericTimer = true;

    

    #region singleton
    protected static GeneralGameData _instance;
    #endregion

    #region visuals/themes
    public string titleImage;
    /// <summary>
    /// _teamColors is not serialized; colorsSerializable keeps one row of r, g, b, a per team so
    /// the colours survive BinaryFormatter, and LoadColors turns the rows back into Color values.
    /// </summary>
    [NonSerialized] Color[] _teamColors;
    float[,] colorsSerializable;
    public int themeIndex;
    public bool customVisualTheme = false;
    public string customVisualThemeName;
    #endregion

    //audio/themes
    public bool customAudio = false;
    public string customAudioPath;
    public string audioTheme = "Default";
    public AudioPresetTypes audioPreset;


    #region question data
    protected string _pdfFilePath;
    /// <summary>
    /// Only _pdfFilePath is written to the save file; the temp path is not.
    /// </summary>
    [NonSerialized]protected string _pdfFilePathTemp;
    public bool placeHolderPDF;
    [NonSerialized] public bool placeHoldderPDFTemp;
    #endregion

    #region competition logic

    public bool teamsEnabled = true;

    public int maxTeams = 5;
    public int numberOfTeams = 5;

    /// <summary>
    /// The team arrays hold five entries by default, matching maxTeams; other classes index them by
    /// team number, so their lengths limit the usable team count.
    /// </summary>
    public string[] teamNames = { "Team 1", "Team 2", "Team 3", "Team 4", "Team 5" };
    public string[] teamBuzzers = { "1", "2", "3", "4", "5" };
    public string[] teamImages = new string[5];
    public bool customTeamLogo;
    public bool skipAnimations; //if we wish to skip animations for step performances or demos

    public ScoringMode scoringMode;
    public int ringInPenalty;

    public bool teamRingInActive = true;
    /// <summary>
    /// One row per team and one column per player slot, giving five teams of four players.
    /// </summary>
    public string[,] playerNames = new[,] { { "Player 1", "Player 2", "Player 3", "Player 4" },
                                       { "Player 5", "Player 6", "Player 7", "Player 8" },
                                       { "Player 9", "Player 10", "Player 11", "Player 12" },
                                       { "Player 13", "Player 14", "Player 15", "Player 16" },
                                       { "Player 17", "Player 18", "Player 19", "Player 20" }, };
    public string[,] playerBuzzers = new[,] {   {"-", "-", "-", "-"},
                                                {"-", "-", "-", "-"},
                                                {"-", "-", "-", "-"},
                                                {"-", "-", "-", "-"},
                                                {"-", "-", "-", "-"} };
    #endregion


    /// <summary>
    /// The Timers getter restores these defaults whenever the field is null.
    /// </summary>
    protected int[] _timers = { 5, 10, 5, 20, 20};
    /// <summary>
    /// One optional callout file path per team; null entries are skipped both when packaging and
    /// when fixing paths.
    /// </summary>
    protected string[] _teamCalloutPaths = { null, null, null, null, null};

    public string SavePath
    {
        get
        {
            return _savePath;
        }
        set
        {
            _savePath = value;
        }
    }


    public PDFDocument ThisPDF
    {
        get
        {
            // Opens the document on first access when a path is set, reading the path through
            // Instance.
            if(_thisPDF == null && pdfFilePath != null)
            {
                _thisPDF = new PDFDocument(Instance.pdfFilePath);
            }
            return _thisPDF;
        }
        set
        {
            _thisPDF = value;
        }
    }

    public GameTypes GameType
    {
        get
        {
            return _gameType;
        }
        set
        {
            _gameType = value;
        }
    }

    #region Singleton Logic
    public static GeneralGameData Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access, so callers always get an object; a load later replaces
                // it through the setter.
                _instance = new GeneralGameData();
            }

            return _instance;
        }
        set
        {
            _instance = value;
            // If null was assigned, reading Instance here makes the getter create a fresh default
            // object; the loading flag is cleared on whichever object Instance then is.
            Instance._isLoading = false;
        }
    }

    public string TitleImage
    {
        get
        {
            return titleImage;
        }
        set
        {
            titleImage = value;
        }
    }

    public Color[] TeamColors
    {
        get
        {
            // After deserialization _teamColors is null, so the colours are rebuilt from the
            // stored rows; with no stored rows the five defaults are used, whatever maxTeams is.
            if(_teamColors == null && colorsSerializable != null)
            {
                LoadColors();
            }
            else if (_teamColors == null && colorsSerializable == null)
            {
                //default colors
                _teamColors = new Color[]
                {
                    new Color(255f / 255f, 0.75f, 0f, 255f / 255f),
                    new Color(255f / 255f, 102f / 255f, 0.65f, 255f / 255f),
                    new Color(255f / 255f, 0f, 0f, 255f / 255f),
                    new Color(0f, 153f / 255f, 255f / 255f, 255f / 255f),
                    new Color(102f/ 255f, 0.85f, 51f/ 255f, 255f/ 255f)
                };
            }
            return _teamColors;
        }
        set
        {
            _teamColors = value;
        }
    }

    public string[] TeamImages
    {
        get
        {
            return teamImages;
        }
        set
        {
            teamImages = value;
        }
    }



    public string pdfFilePath
    {
        get
        {
            return _pdfFilePath;
        }
        set
        {
            _pdfFilePath = value;
            // Assigning a path reopens the cached PDF from Instance's path; assigning null leaves
            // the cached document as it was.
            if (Instance._pdfFilePath != null)
            {
                _thisPDF = new PDFDocument(Instance._pdfFilePath);
            }
        }
    }

    public string pdfFilePathTemp
    {
        get
        {
            return _pdfFilePathTemp;
        }
        set
        {
            _pdfFilePathTemp = value;
            // Points the cached document at the temp path, so ThisPDF returns that file until
            // another path is assigned.
            if (Instance._pdfFilePathTemp != null)
            {
                _thisPDF = new PDFDocument(Instance._pdfFilePathTemp);
            }
        }
    }

    public int[] Timers
    {
        get
        {
            // Restores the five defaults when the field is null, so callers never get null.
            if(_timers == null)
            {
                _timers = new int[] { 5, 10, 5, 20, 20 };
            }
            return _timers;
        }
        set
        {
            _timers = value;
        }
    }

    public string[] TeamCalloutPaths
    {
        get
        {
            if (_teamCalloutPaths == null)
            {
                _teamCalloutPaths = new string[5];
            }
            return _teamCalloutPaths;
        }
        set
        {
            _teamCalloutPaths = value;
        }
    }

    #endregion


    #region Save/Load

    /// <summary>
    /// _isSaving stops a second Save from starting while one is running, and _isLoading stops loads
    /// from overlapping; neither flag is written to the file.
    /// </summary>
    [NonSerialized] protected bool _isSaving;
    [NonSerialized] protected bool _isLoading;

    /// <summary>
    /// Set by PackSave and read later by PackageGameSpecificFiles, so packaging only works after
    /// PackSave has run in the same save.
    /// </summary>
    protected string _zipPath;
    protected string _folderPath;

    /// <summary>
    /// Pass along the save to a thread that takes care of zipping up the file
    /// </summary>
    public void Save()
    {
        // The finally block clears the flag on every exit, including an exception while saving, so
        // a failed save does not block later saves.
        if (!_isSaving)
        {
            _isSaving = true;
            try
            {
                SaveColors();
            }
            finally
            {
                _isSaving = false;
            }
        }

    }

    protected virtual void PackSave()
    {
        // An empty or malformed "currentversion" pref makes the Version constructor throw, which
        // ends the save before any files are touched.
        gameVersion = new System.Version(PlayerPrefs.GetString("currentversion"));
        _zipPath = PlayerPrefs.GetString("FileName");
        _folderPath = Path.Combine(Utility.GetTempDataPath(), "TempSaveFolder" + Path.DirectorySeparatorChar);

        // Removing the previous temp folder keeps files from earlier saves out of the new archive.
        if (Directory.Exists(_folderPath))
        {
            Directory.Delete(_folderPath, true);
            Debug.Log("Deleted old directory.");
        }
        Directory.CreateDirectory(_folderPath).Attributes = FileAttributes.Hidden;
        Debug.Log("The directory was created successfully at {0}." + Directory.GetCreationTime(_folderPath));   //for debug

        // Each media file is copied into the temp folder so the archive holds everything it needs;
        // the custom audio file is copied only when a path is set.
        SerializeSaveLoad.PackageFile(_folderPath, pdfFilePath);
        if (!string.IsNullOrEmpty(customAudioPath))
        {
            SerializeSaveLoad.PackageFile(_folderPath, customAudioPath);
        }

        //add the soundboard
        string fileName = Soundboard.SoundboardManager.Instance.GetExportPath();
        // In both branches the soundboard is exported afresh through AutoExport, and the returned
        // path is packaged.
        if (fileName != null)   //if it has already been exported
        {
            fileName = Soundboard.SoundboardManager.Instance.AutoExport();
            SerializeSaveLoad.PackageFile(_folderPath, fileName);
        }
        else    //hasn't been exported yet
        {
            fileName = Soundboard.SoundboardManager.Instance.AutoExport();
            SerializeSaveLoad.PackageFile(_folderPath, fileName);
        }

        // Serializes Instance into the temp folder; OnSave then continues with the game-specific
        // files and the zipping.
        SerializeSaveLoad.Save(Path.Combine(_folderPath, _fileName), Instance, OnSave);
    }

    public void OnSave()
    {
        PackageGameSpecificFiles();
    }

    /// <summary>
    /// Virtual so a derived game type can package extra files; it runs after the data file is
    /// written and ends by compressing the whole folder to _zipPath and clearing _isSaving.
    /// </summary>
    public virtual void PackageGameSpecificFiles()
    {
        SerializeSaveLoad.PackageFile(_folderPath, TitleImage);

        for (int i = 0; i < TeamImages.Length; i++)
        {
            SerializeSaveLoad.PackageFile(_folderPath, TeamImages[i]);
        }
        for (int i = 0; i < TeamCalloutPaths.Length; i++)
        {
            // Teams without a callout hold null and are skipped, while title and team images are
            // passed on as they are.
            if(TeamCalloutPaths[i] != null)
            {
                SerializeSaveLoad.PackageFile(_folderPath, TeamCalloutPaths[i]);
            }            
        }

        ZipScript.CompressDirectory(_folderPath, _zipPath, delegate (string fileName) { Debug.Log("Compressing {0}..."+ fileName); });

        _isSaving = false;
    }

    public bool CheckLoad()
    {
        // Starts a load only when a file exists at the save path and no load is running. The save
        // path is then replaced from the "FileName" pref whether or not a load started, and the
        // return value reports whether a load is in progress.
        if ((File.Exists(_savePath)) && !_isLoading)
        {
            _isLoading = true;
            SerializeSaveLoad.Load(_savePath, OnLoad);
        }

       SavePath = PlayerPrefs.GetString("FileName");
        return _isLoading;
    }

    public virtual void OnLoad(object loadedObject)
    {
        // Virtual so derived classes can take the loaded object differently; the Instance setter
        // clears the loading flag on the new object.
        Instance = (GeneralGameData)loadedObject;
    }

    public void Load(MonoBehaviour enactor)
    {
        Load(_savePath, enactor);
    }

    /// <summary>
    /// Unpacks save from zip file
    /// </summary>
    public bool Load(string path, MonoBehaviour enactor)
    {
        // A second call during a load returns false without touching the temp folder.
        if (_isLoading)
            return false;
        _isLoading = true;

        // Loading unpacks into its own hidden temp folder, which is cleared first so files from an
        // earlier load cannot be picked up.
        string tempLoadPath = Path.Combine(Utility.GetTempDataPath(), "TempLoadFolder" + Path.DirectorySeparatorChar);
        if (Directory.Exists(tempLoadPath))
        {
            Directory.Delete(tempLoadPath, true);
        }
        Directory.CreateDirectory(tempLoadPath).Attributes = FileAttributes.Hidden;

        ZipScript.DecompressToDirectory(path, tempLoadPath, delegate (string fileName) { Debug.Log("Decompressing {0}..." + fileName); });
        // The default data file is the archive path as returned by FixLoadPath, with its extension
        // changed to .gd.
        string dataFilePath = SerializeSaveLoad.FixLoadPath(tempLoadPath, path);
        dataFilePath = Path.ChangeExtension(dataFilePath, "gd");

        string[] getGdFiles = Directory.GetFiles(tempLoadPath, "*.gd");
        string[] excludedFiles = Utility.ExcludedFileNames();
        // Any .gd file whose name is not in the excluded list replaces the default, and if several
        // qualify, the last one GetFiles returns wins; for example, with A.gd and B.gd where B is
        // excluded, A.gd is used.
        for (int i = 0; i < getGdFiles.Length; i++)
        {
            string thisFileName = Path.GetFileNameWithoutExtension(getGdFiles[i]);

            if (getGdFiles[i] != null && !Array.Exists(excludedFiles, element => element == thisFileName))
            {
                dataFilePath = getGdFiles[i];

            }
        }

        if (File.Exists(dataFilePath))
        {
            // Deserializes with GameFileBinder as the binder and hands the object to OnLoad, which
            // makes it the new Instance.
            BinaryFormatter bf = new BinaryFormatter { Binder = new GameFileBinder() };
            using FileStream file = File.Open(dataFilePath, FileMode.Open);
            try
            {
                OnLoad(bf.Deserialize(file));
            }
            catch
            {
                // When deserialization fails, the flag is cleared before rethrowing so a later
                // load can start.
                _isLoading = false;
                throw;
            }
            file.Close();
        }
        else
        {
            // Without a data file the current Instance stays in place, but the path fixing below
            // still runs on it.
            Debug.Log("No .gd file");
        }
        //gd is loaded back into the game now

        Instance.pdfFilePath = SerializeSaveLoad.FixLoadPath(tempLoadPath, Instance._pdfFilePath);
        // From here on the code works on Instance, which is the newly loaded object when
        // deserialization succeeded; the PDF and custom audio paths are redirected into the temp
        // folder.
        if (!string.IsNullOrEmpty(Instance.customAudioPath))
        {
            Instance.customAudioPath = SerializeSaveLoad.FixLoadPath(tempLoadPath, Instance.customAudioPath);
        }



        // Only the first .sbf file in the folder is imported; when there is none the path stays
        // null and File.Exists returns false, so the soundboard is left as it was.
        string soundboardPath = null;
        if (Directory.GetFiles(tempLoadPath, "*.sbf").Length != 0)
        {
            soundboardPath = Directory.GetFiles(tempLoadPath, "*.sbf")[0];
        }
        if (File.Exists(soundboardPath))
        {
            Soundboard.SoundboardManager.Instance.Import(soundboardPath);
            Soundboard.SoundboardManager.Instance.MakeSoundFiles(enactor);
        }
        // FixImagePaths runs last because it clears the loading flag.
        Instance.FixCalloutPaths(tempLoadPath);


        Instance.FixImagePaths(tempLoadPath);

        // The placeholder display name is cleared so SetRoomName falls back to the file name.
        if (Instance.displayName == "New Game") { Instance.displayName = null; }
        return true;

    }

    /// <summary>
    /// Checks an archive without changing Instance: it unpacks into a separate temp folder and
    /// picks the .gd file by the same rules as Load. It returns true only when that file's game
    /// type equals the current one; a missing data file gives false, while a deserialization error
    /// propagates.
    /// </summary>
    public bool CheckGameType(string path)
    {
        GeneralGameData loadedGD = null;

        string tempLoadPath = Path.Combine(Utility.GetTempDataPath(), "TempCheckFolder" + Path.DirectorySeparatorChar);
        if (Directory.Exists(tempLoadPath))
        {
            Directory.Delete(tempLoadPath, true);
        }
        Directory.CreateDirectory(tempLoadPath).Attributes = FileAttributes.Hidden;

        ZipScript.DecompressToDirectory(path, tempLoadPath, delegate (string fileName) { Debug.Log("Decompressing {0}..." + fileName); });
        string dataFilePath = SerializeSaveLoad.FixLoadPath(tempLoadPath, path);
        dataFilePath = Path.ChangeExtension(dataFilePath, "gd");

        string[] getGdFiles = Directory.GetFiles(tempLoadPath, "*.gd");
        string[] excludedFiles = Utility.ExcludedFileNames();
        for (int i = 0; i < getGdFiles.Length; i++)
        {
            string thisFileName = Path.GetFileNameWithoutExtension(getGdFiles[i]);

            if (getGdFiles[i] != null && !Array.Exists(excludedFiles, element => element == thisFileName))
            {
                dataFilePath = getGdFiles[i];

            }
        }

        if (File.Exists(dataFilePath))
        {
            BinaryFormatter bf = new BinaryFormatter { Binder = new GameFileBinder() };
            using FileStream file = File.Open(dataFilePath, FileMode.Open);
            loadedGD = (GeneralGameData)bf.Deserialize(file);
            file.Close();
        }
        else
        {
            Debug.Log("No .gd file");
        }

        if(loadedGD != null)
        {
            if (loadedGD._gameType == Instance._gameType)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Virtual so derived classes can fix their own media paths; the base version also fills in a
    /// missing audio theme and ends the load by clearing _isLoading.
    /// </summary>
    protected virtual void FixImagePaths(string folderPath)
    {
        pdfFilePath = SerializeSaveLoad.FixLoadPath(folderPath, pdfFilePath);
        titleImage = SerializeSaveLoad.FixLoadPath(folderPath, titleImage);

        if(Instance.audioTheme == null)
        {
            Instance.audioTheme = "Default";
        }

        for (int i = 0; i < TeamImages.Length; i++)
        {
            TeamImages[i] = SerializeSaveLoad.FixLoadPath(folderPath, TeamImages[i]);
        }

        _isLoading = false;
    }

    /// <summary>
    /// Null callout entries stay null, and the others are redirected into the unpacked folder.
    /// </summary>
    protected virtual void FixCalloutPaths(string folderPath)
    {
        for(int i = 0; i < TeamCalloutPaths.Length; i++)
        {
            if(TeamCalloutPaths[i] != null)
            {
                TeamCalloutPaths[i] = SerializeSaveLoad.FixLoadPath(folderPath, TeamCalloutPaths[i]);
            }
        }     
    }

    /// <summary>
    /// Copies TeamColors into colorsSerializable before saving, then continues with PackSave. Each
    /// of the first maxTeams colours becomes a row with alpha forced to 1, so TeamColors needs at
    /// least maxTeams entries. For example, the second default colour (1, 0.4, 0.65) is stored as
    /// 1, 0.4, 0.65, 1.
    /// </summary>
    protected void SaveColors()
    {
        if (TeamColors == null)
        {
            TeamColors = new Color[]
                {
                    new Color(255f / 255f, 0.75f, 0f, 255f / 255f),
                    new Color(255f / 255f, 102f / 255f, 0.65f, 255f / 255f),
                    new Color(255f / 255f, 0f, 0f, 255f / 255f),
                    new Color(0f, 153f / 255f, 255f / 255f, 255f / 255f),
                    new Color(102f / 255f, 0.85f, 51f / 255f, 255f / 255f)
                };
        }
        // Allocated only when missing, so an array that came from a loaded file is reused and
        // overwritten in place.
        if (colorsSerializable == null)
        {
            colorsSerializable = new float[maxTeams,4];
        }

        for (int i = 0; i < maxTeams; i++)
        {
            colorsSerializable[i,0] = TeamColors[i].r;
            colorsSerializable[i,1] = TeamColors[i].g;
            colorsSerializable[i,2] = TeamColors[i].b;
            colorsSerializable[i,3] = 1; //alpha
        }

        PackSave();
    }

    /// <summary>
    /// Rebuilds one Color per team from the stored rows; the TeamColors getter calls it when the
    /// cached array is null, such as after a load.
    /// </summary>
    void LoadColors()
    {
        TeamColors = new Color[maxTeams];

        for (int i = 0; i < maxTeams; i++)
        {
            TeamColors[i] = new Color(colorsSerializable[i, 0], colorsSerializable[i, 1], colorsSerializable[i, 2], colorsSerializable[i, 3]);
        }
    }


    #endregion
}
