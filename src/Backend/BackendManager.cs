/*
 * Base controller for the editor scene. It keeps a single instance, sets up either a fresh import
 * or the editing of a saved game, validates and imports a PDF by reading a barcode from each
 * rendered page, and saves the game data. Subclasses supply the game data, the tile array and the
 * board-building coroutine; CheckImport calls ImportSuccess, which starts the subclass's
 * CreatePreviewBoard. Screen flow is recorded in the static StateManager stack.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Paroxe.PdfRenderer;

namespace Backend
{
    public abstract class BackendManager : MonoBehaviour
    {
        protected static BackendManager _instance;
        [SerializeField] protected State _currentState;

        public bool initialized = false;
        public bool loadingImages = false;

        public ImportPanel importProgressPanel;
        public ImportQuestions mainImportButton;
        
        public bool advance = false;
        public GridLayoutGroup boardSquaresPreviewHolder;

        public PDFDocument pdfDocument;

        public BackendReplacePanel updateQuestionPanel;
        public Texture2D missingTexture;

        private PDFRenderer pdfRender;
        public float importProgress;

        public bool isEditing = false;

        public int gameType;
        public int extentensionType;
        public GameTypes targetGameType;

        public Sprite previewSprite;

        /// <summary>
        /// Reading always refreshes the cached value from the top of the state stack.
        /// </summary>
        public State CurrentState
        {
            get { _currentState = StateManager.Peek();
            return _currentState;
            }
            set { _currentState = value;}
        }
        public static BackendManager Instance
        {  
            get { return _instance; }
            set { _instance = value; }
        }

        public abstract BackendPreviewButton[] boardSquaresPreviews { get; set; }

        public abstract void CreateNewGameData ();
        public abstract void PlayGame();
        public abstract void UpdatePreviewBoard();

        public abstract IEnumerator CreatePreviewBoard();

        public abstract bool CheckQuestions();

        /// <summary>
        /// Order matters: the state stack is reset, a second manager destroys itself, and new game
        /// data is created before SetupFromEdit or SetupFresh, which load into it or read from it.
        /// Which one runs depends on whether the EditingInProgressGame PlayerPrefs value is 1.
        /// </summary>
        void Awake()
        {
            CurrentState = StateManager.Reset();

            if (Instance != this && Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            pdfRender = new PDFRenderer();

            Instance = this;

            // Clear the game data and start fresh.
            CreateNewGameData ();
            Soundboard.SoundboardManager.Instance.Reset();

            if (PlayerPrefs.GetInt ("EditingInProgressGame") == 1)
            {
                importProgressPanel.freshImport = false;

                SetupFromEdit();
            }  
            else 
            {
                importProgressPanel.freshImport = true;

                SetupFresh();
            }


            initialized = true;
        }

        public virtual void SetupFresh()
        {
            StateManager.PushState(State.PreImport);
            Setup();
        }

        public virtual bool SetupFromEdit()
        {
            // Loads the file named in PlayerPrefs and keeps its PDF path as the pending path that
            // ImportSuccess later commits.
            GeneralGameData.Instance.Load (PlayerPrefs.GetString("FileName"), this.GetComponent<MonoBehaviour> ());
            GeneralGameData.Instance.CheckLoad();
            GeneralGameData.Instance.pdfFilePathTemp = GeneralGameData.Instance.pdfFilePath;
            Setup();

            // Without a usable PDF the user is sent back to the import step, and editing stays
            // off.
            if (GeneralGameData.Instance.pdfFilePath == null ||
                GeneralGameData.Instance.placeHolderPDF)
            {
                StateManager.PushState(State.PreImport);
                
                return false;
            }

            isEditing = true;

            return true;
        }

        /// <summary>
        /// Recursively deletes any leftover temp save folder under the temp data path.
        /// </summary>
        public virtual void Setup()
        {
            string autoTempPath = Utility.GetTempDataPath();
            string folderName = "TempSaveFolder";
            string tempFullPath = Path.Combine(autoTempPath, folderName + Path.DirectorySeparatorChar);
            
            
            if(Directory.Exists(tempFullPath))
            {
                Directory.Delete(tempFullPath, true);
            }
        }
#region Save Functions
        public void SaveButton()
        {
            SaveGame(GeneralGameData.Instance.SavePath);
        } 

        public void SaveAsButton()
        {
            string saveTitle = "Save Game As...";
            string defaultFileName = "SaveGame" + Utility.fileAdditions[extentensionType];
            string projectFolder = SavedPathsHandler.GetProjectFolder();
            string fullSavedPath = SFB.StandaloneFileBrowser.SaveFilePanel(saveTitle, projectFolder, defaultFileName, "gsp");
            
            if(string.IsNullOrEmpty(fullSavedPath))
            {
                return;
            }

            // Up to seven extensions are stripped before .gsp is added, so "game.allplay.gsp"
            // becomes "game.gsp".
            fullSavedPath = Path.ChangeExtension(fullSavedPath, null);
            int forceCount = 0;

            while(Path.GetExtension(fullSavedPath) != string.Empty)
            {
                fullSavedPath = Path.ChangeExtension(fullSavedPath, null);
                forceCount ++;

                if(forceCount > 5)
                {
                    break;
                }
            }
            
            fullSavedPath = Path.ChangeExtension(fullSavedPath, "gsp");
            

            // An existing file is not overwritten here: the path is stored in TempPath and the
            // confirm state is pushed, and SaveFinish completes the save.
            if(File.Exists(fullSavedPath))
            {
                PlayerPrefs.SetString("TempPath", fullSavedPath);
                StateManager.PushState (State.ConfirmSave);
                
                return;
            }
            
            GeneralGameData.Instance.SavePath = fullSavedPath;
            PlayerPrefs.SetString("FileName", GeneralGameData.Instance.SavePath);
                    
            SaveGame(fullSavedPath);
        }     

        protected void SaveGame(string path)
        {
            GeneralGameData.Instance.SavePath = path;
            GeneralGameData.Instance.Save();

            Resources.UnloadUnusedAssets();
        }

        public void SaveFinish(string path)
        {
            // The parameter is replaced by the path that SaveAsButton stored in TempPath.
            path = PlayerPrefs.GetString("TempPath");
            StateManager.PopState (State.ConfirmSave);

            GeneralGameData.Instance.SavePath = path;
            PlayerPrefs.SetString("FileName", path);
            SaveGame(path);
        }
#endregion

        public void GenerateBoard(ImportQuestions importButton, PDFDocument thisPDF)
        {
            loadingImages = true;
            
            StartCoroutine(CheckImport(thisPDF));
        }

        /// <summary>
        /// Every page must yield a barcode; the first page that does not cancels the import,
        /// reporting its zero-based page number. Only the last page's barcode is then checked for
        /// the game type, and a match hands off to ImportSuccess.
        /// </summary>
        public virtual IEnumerator CheckImport(PDFDocument thisPDF)
        {
            importProgressPanel.Reset("Checking PDF...");

            string barcodeData = "-1";
            ErrorHandler(true);

            pdfDocument = thisPDF;

            for (int i = 0; i < pdfDocument.GetPageCount(); i++)
            {
                barcodeData = GetBarcodeFromPage(i, thisPDF);

                if(barcodeData == null)
                {
                    string barCodeFailMessage = string.Format("PDF doesn't contain readable barcode on page {0}.", i);
                    importProgressPanel.CancelImport(barCodeFailMessage);
                    ErrorHandler(barCodeFailMessage);

                    yield break;
                }
                
                yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented( 1f / pdfDocument.GetPageCount()));
            }

            // check target game type
            string[] splitCode = Utility.SplitBarcode(barcodeData);

            if(int.Parse(splitCode[0]) != gameType)
            {
                ErrorHandler("PDF is not correct game type.");
                yield break;
            }

            ImportSuccess();

            yield return null;
        }

        public void ImportSuccess()
        {
            // Commits the pending PDF path only after validation has passed, then builds the
            // board.
            GeneralGameData.Instance.pdfFilePath = GeneralGameData.Instance.pdfFilePathTemp;

            StartCoroutine(CreatePreviewBoard());

        }

        public virtual string GetBarcodeFromPage(int pageNumber = 0, PDFDocument thisPDF = null)
        {
            // The rendered page is destroyed after decoding, so each call leaves no texture
            // behind.
            Texture2D page = GetTextureFromPage(pageNumber, thisPDF);
            string code = BarcodeFromTexture.Decode(page, 1920, 1080);
            Destroy(page);

            return code;
        }

        public Texture2D GetTextureFromPage(int pageNumber, PDFDocument thisPDF = null)
        {
            // Defaults to the PDF held by the shared game data.
            if(thisPDF == null)
            {
                thisPDF = GeneralGameData.Instance.ThisPDF;
            }

            return pdfRender.RenderPageToTexture(thisPDF.GetPage(pageNumber), 1920, 1080);
        }
        
        public void ErrorHandler(bool reset = true)
        {
            ErrorHandler(null, reset);
        }

        /// <summary>
        /// Only logs text that is not null.
        /// </summary>
        public void ErrorHandler(string errorText = null, bool reset = false)
        {
            if(errorText != null)
            {
                Debug.Log(errorText);
            }
        }
        public int GetPageCount()
        {
            return GeneralGameData.Instance.ThisPDF.GetPageCount();
        }

        /// <summary>
        /// Hides the given button once CheckQuestions passes.
        /// </summary>
        public void TryAdvance(GameObject thisNextButton)
        {
            if(CheckQuestions())
            {
                thisNextButton.SetActive(false);
            }
        }


        /// <summary>
        /// Reads page 0's barcode, and no barcode gives GameTypes.Null. Values 2 and 3 are swapped
        /// before the cast, so a barcode reading 2 yields (GameTypes)3, while other values are cast
        /// unchanged.
        /// </summary>
        public virtual GameTypes CheckPDFType(PDFDocument thisPDF = null)
        {
            string barcodeData = GetBarcodeFromPage(0, thisPDF);

            if(barcodeData == null) 
            {                    
                return GameTypes.Null;
            }

            string[] splitBarcode = Utility.SplitBarcode(barcodeData);
            int gametype = int.Parse(splitBarcode[0]);

            switch(gametype)
            {
                default:
                    break;
                case 2:
                    gametype = 3;
                    break;

                case 3:
                    gametype = 2;
                    break;
            }
            
            return (GameTypes) gametype;
        
        }

    }
}
