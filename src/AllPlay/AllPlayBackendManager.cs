/*
 * Drives the AllPlay editor screen: it builds a fixed pool of preview tiles, turns the barcodes
 * printed on each imported PDF page into question data, and shows one tile per question. On a
 * fresh import CreatePreviewBoard decodes every page, groups pages that share a sequence number
 * into one AllPlayQuestionData, then fills the tiles. When editing, it reuses the loaded questions
 * and only fills the tiles. Afterwards it checks linked video files, refreshes tile order and Done
 * flags, and gates advancing through CheckQuestions. The remaining setters copy dropdown choices
 * straight into the shared AllPlayGameData.Instance, which every method reads and writes.
 */
using System;
using System.Collections;
using System.IO;
using Paroxe.PdfRenderer;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Backend;
using UnityEngine.UI;
using Soundboard;

namespace AllPlay
{
    [Serializable]
    public class AllPlayBackendManager : BackendManager
    {
        /// <summary>
        /// Size of the tile pool made by CreateNewGameData; questions beyond this count get no tile
        /// and are skipped by every loop bounded by boardSquaresPreviews.Length.
        /// </summary>
        [SerializeField] int _tileCount = 50;
        [SerializeField] protected AllPlayBackendPreviewButton _boardTilePrefab;
        /// <summary>
        /// Grid cell heights chosen in CreatePreviewBoard from the first PDF page's height: the
        /// first when it exceeds 1200, the second otherwise.
        /// </summary>
        [SerializeField] int _slideCellHeightWithNotes = 200;
        [SerializeField] int _slideCellHeightWithoutNotes = 150;

        public AllPlayBackendPreviewButton[] allPlayBoardSquaresPreviews;
        public override BackendPreviewButton[] boardSquaresPreviews
        {
            get => allPlayBoardSquaresPreviews;
            // The cast means only arrays whose runtime type is AllPlayBackendPreviewButton[] can
            // be assigned; any other array throws InvalidCastException.
            set => allPlayBoardSquaresPreviews = (AllPlayBackendPreviewButton[])value;
        }

        public TMP_Dropdown AttendeeChoice;
        [SerializeField] TMP_Dropdown questionBuildOption;
        [SerializeField] TMP_Dropdown keypadLoginDrop;
        [SerializeField] TMP_Dropdown animationDrop;

        /// <summary>
        /// Reset to zero by CheckVideos and incremented once per video slide with no matching file.
        /// </summary>
        private int missingVideoCount = 0;
        
        public override void CreateNewGameData ()
        {    
            // Replaces the shared game data before any tiles exist, so Setup and later imports
            // start from defaults; the save path comes from the last file name kept in
            // PlayerPrefs.
            AllPlayGameData.Instance = new AllPlayGameData();
            AllPlayGameData.Instance.SavePath = PlayerPrefs.GetString ("FileName");
            
            GenerateTiles(_tileCount);
        }

        public override void Setup()
        {
            base.Setup();

            // Compared with the first barcode field in CheckImport; a PDF whose pages carry
            // another value is rejected.
            gameType = 2;
            extentensionType = (int)ExtensionType.AllPlay;
            
            // Pushes the saved options into the dropdowns; the enum values map to option indices
            // one to one, matching the setters below.
            questionBuildOption.value = (int) AllPlayGameData.Instance.questionBuildOption;
            keypadLoginDrop.value = (int) AllPlayGameData.Instance.loginType;
            animationDrop.value = (int) AllPlayGameData.Instance.scoreBoardOption;

            // Option 0 means teams and 1 means individual, the same mapping that SetTeamMode(int)
            // applies in reverse.
            if (AllPlayGameData.Instance.teamChoice == true)  
            {
                AttendeeChoice.value = 0;
            }
            else if (AllPlayGameData.Instance.teamChoice == false)
            {
                AttendeeChoice.value = 1;
            }
        }
        
        public override bool SetupFromEdit()
        {
            // Base returns true only when a real PDF path was loaded, and the import button is
            // then handed that path; this method reports true either way.
            if(base.SetupFromEdit())
            {
                mainImportButton.PathSelected();
            }

            return true;
        }


        public override void PlayGame()
        { 
            // Saving first means the play scene loads data that matches what was just edited.
            SaveButton();
            
            SceneManager.LoadScene (Utility.allPlaySceneName);          
        }
        
        public override void UpdatePreviewBoard()
        {
            // Tile i is moved to the position given by question i's order, so the grid shows
            // questions in game order; the loop is bounded by both the question count and the tile
            // count.
            for(int i = 0; i < AllPlayGameData.Instance.Questions.Count && i < boardSquaresPreviews.Length; i++)
            {
                boardSquaresPreviews[i].transform.SetSiblingIndex(AllPlayGameData.Instance.Questions[i].CurrentSequenceOrderInGame);
                boardSquaresPreviews[i].Done = true;
            }
        }

        public override IEnumerator CreatePreviewBoard()
        {
            //Set all squares to be hidden while loading..
            previewSprite = Sprite.Create(missingTexture, new Rect(0.0f, 0.0f, missingTexture.width, missingTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
            
            // Every tile is hidden and given the missing-texture sprite, yielding one frame per
            // tile, so a 50-tile pool takes 50 frames before decoding starts.
            for (int j = 0; j < boardSquaresPreviews.Length; j++)
            {
                var thisButton = boardSquaresPreviews[j];

                thisButton.gameObject.SetActive(false);
                thisButton.questionImage.sprite = previewSprite;
                
                yield return null;
            }

            int pageCount = GetPageCount();

            // Only page 0 decides the cell height for the whole grid.
            if (GeneralGameData.Instance.ThisPDF.GetPageHeight(0) > 1200)
            {
                boardSquaresPreviewHolder.cellSize = new Vector2(boardSquaresPreviewHolder.cellSize.x, _slideCellHeightWithNotes);
            }
            else
            {
                boardSquaresPreviewHolder.cellSize = new Vector2(boardSquaresPreviewHolder.cellSize.x, _slideCellHeightWithoutNotes);
            }

            // When editing, Questions already came from the loaded file, so decoding and grouping
            // are skipped and only the tiles are refilled.
            if(!isEditing) // This is a fresh import
            {
                // All barcodes are decoded first, each page advancing the progress bar by
                // 1/pageCount, before any question is built.
                string[] barCodeData = new string[pageCount];
                
                importProgressPanel.SetMessage("Checking PDF barcodes...");
                
                for(int i = 0; i < pageCount; i++)
                {
                    barCodeData[i] = GetBarcodeFromPage(i);

                    yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented( 1f / pageCount));
                }

                // Starts empty and is grown with null slots, so each question sits at the index of
                // its sequence number.
                AllPlayGameData.Instance.Questions = new System.Collections.Generic.List<AllPlayQuestionData>();
                
                yield return new WaitForEndOfFrame();

                for(int i = 0; i < barCodeData.Length; i++)
                {
                    Debug.Log(barCodeData[i]);
                    
                    string[] splitBarcode = Utility.SplitBarcode(barCodeData[i]);
                    // Barcode fields used here: [1] is a one-based sequence number, [2] the
                    // sequence type, and [3] and [4] are either the one-based answer count and
                    // correct answer or, for video pages, a file name and an "x,y,w,h" rectangle.
                    // With [1]=3, [3]=4 and [4]=2, order is 2, answers 3 and correctAnswer 1.
                    int order = int.Parse(splitBarcode[1]) - 1;
                    Texture2D pageTexture = GetTextureFromPage(i);
                    
                    AllPlaySequenceType type = (AllPlaySequenceType) int.Parse(splitBarcode[2]);
                    int answers;
                    int correctAnswer;

                    string videoFileName = null;

                    float videoCoordX = 0;
                    float videoCoordY = 0;
                    float videoCoordW = 0;
                    float videoCoordH = 0;

                    // Video pages carry no answers, so both values are -1; the coordinates are
                    // parsed with the invariant culture, so a decimal point reads the same under
                    // every system locale.
                    if (type == AllPlaySequenceType.VideoInfo)
                    {
                        answers = -1;
                        correctAnswer = -1;
                        videoFileName = splitBarcode[3];

                        string[] coord = (splitBarcode[4]).Split(',');
                        
                        videoCoordX = float.Parse(coord[0], System.Globalization.CultureInfo.InvariantCulture);
                        videoCoordY = float.Parse(coord[1], System.Globalization.CultureInfo.InvariantCulture);
                        videoCoordW = float.Parse(coord[2], System.Globalization.CultureInfo.InvariantCulture);
                        videoCoordH = float.Parse(coord[3], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Converted to zero-based, e.g. a field of 4 gives 3.
                        answers = int.Parse(splitBarcode[3]) - 1;
                        correctAnswer = int.Parse(splitBarcode[4]) - 1;
                    }

                    AllPlaySlideData thisSlide = new AllPlaySlideData(i, answers, correctAnswer, type, order, pageTexture, videoCoordX, videoCoordY, videoCoordW, videoCoordH, videoFileName);
        
                    AllPlayQuestionData thisQuestion;
                    // The first page seen for a sequence number creates its question and pads the
                    // list with nulls up to that index; later pages with the same number join the
                    // existing question. Pages numbered 1 then 3 give [q, null, q].
                    if (order >= AllPlayGameData.Instance.Questions.Count || AllPlayGameData.Instance.Questions[order] == null)
                    {
                        thisQuestion = new AllPlayQuestionData(order, answers, correctAnswer, type);
                        while (AllPlayGameData.Instance.Questions.Count <= order)
                        {
                            AllPlayGameData.Instance.Questions.Add(null);
                        }
                    }
                    else
                    {
                        thisQuestion = AllPlayGameData.Instance.Questions[order];
                    }

                    // Across the pages of one question the largest answer count and correct index
                    // win, so a video page's -1 never overwrites values taken from a question
                    // page.
                    if (answers > thisQuestion.AnswerCount)
                        thisQuestion.AnswerCount = answers;

                    if (correctAnswer > thisQuestion.CorrectAnswer)
                        thisQuestion.CorrectAnswer = correctAnswer;

                    // check to see if replacing info panel with a question
                    if(thisQuestion.SequenceType == AllPlaySequenceType.Info && type != thisQuestion.SequenceType)
                    {
                        thisQuestion.SequenceType = type;
                    }
                    // The display texture follows the last non-Info page, and a question made only
                    // of Info pages shows its last page. Because an Info question is upgraded just
                    // before this, a later Info page cannot replace a question page's display
                    // texture.
                    if(type != AllPlaySequenceType.Info) 
                    {
                        thisQuestion.SetTexture(pageTexture);
                        thisQuestion.displayPageNumber = i;
                    }                    
                    if(thisQuestion.SequenceType == AllPlaySequenceType.Info)
                    {
                        thisQuestion.SetTexture(pageTexture);
                        thisQuestion.displayPageNumber = i;
                    }

                    // Pages are appended in document order, so SequencePages keeps the PDF order
                    // within each question.
                    thisQuestion.SequencePages.Add(thisSlide);
                    AllPlayGameData.Instance.Questions[order] = thisQuestion;
                    
                    yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented( 1f / barCodeData.Length));
                }
                // sequence numbers that no page carries leave no question
                AllPlayGameData.Instance.Questions.RemoveAll(q => q == null);
                // Once the gaps are removed, the orders are renumbered densely, so [q, null, q]
                // ends as two questions ordered 0 and 1.
                for (int i = 0; i < AllPlayGameData.Instance.Questions.Count; i++)
                {
                    AllPlayGameData.Instance.Questions[i].CurrentSequenceOrderInGame = i;
                }
            }

            // Shared by both paths: Questions now holds either the freshly grouped list or the one
            // loaded for editing.
            int questionCount = AllPlayGameData.Instance.Questions.Count;
            importProgressPanel.SetMessage("Creating board tiles...");
            
            for(int i = 0; i < questionCount && i < boardSquaresPreviews.Length; i++)
            {
                AllPlayQuestionData question = AllPlayGameData.Instance.Questions[i];

                boardSquaresPreviews[i].gameObject.SetActive(true);

                var displayTexture = question.GetDisplayTexture();
                // A new sprite is made for each tile from the question's display texture, with its
                // pivot at the centre.
                previewSprite = Sprite.Create(displayTexture, new Rect(0.0f, 0.0f, displayTexture.width, displayTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
                
                boardSquaresPreviews[i].questionImage.sprite = previewSprite;

                if (isEditing) //Editing an existing Game File
                {
                    // A loaded question marked unused keeps its tile hidden, while a fresh import
                    // shows every tile as done.
                    boardSquaresPreviews[i].Hidden = !question.IsUsed;
                }
                else //Importing a direct from PDF.
                {
                    boardSquaresPreviews[i].Done = true;
                    boardSquaresPreviews[i].Hidden = false;
                }

                yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(1f / questionCount));
            }

            loadingImages = false;
            CheckVideos();
            importProgressPanel.Deactivate();
            // Cleared here so a later import on this screen decodes barcodes again instead of
            // reusing Questions.
            isEditing = false;
            

            CheckQuestions();
            UpdatePreviewBoard();

            // Frees assets that are no longer referenced after loading, then opens the question
            // panel state.
            Resources.UnloadUnusedAssets();
            StateManager.PushState(State.QuestionPanel);
        }

        /// <summary>
        /// Builds a missing-videos report without showing it: a header, one line per video slide
        /// whose file is not found, then a footer naming the folder that should hold the files.
        /// That folder is the directory of the save file stored under the FileName PlayerPref.
        /// </summary>
        private void CheckVideos()
        {
            importProgressPanel.SetMessage("Reading barcode data...");
            
            ErrorLog.Instance.SetMessageDontDisplay("Videos Not Found <size=80%><br><br>The following videos linked to your game are missing: <br>");
            missingVideoCount = 0;
            
            for (int i = 0; i < AllPlayGameData.Instance.Questions.Count; i++)
            {
                AllPlayQuestionData question = AllPlayGameData.Instance.Questions[i];
                for (int j = 0; j < question.SequencePages.Count; j++)
                {
                    AllPlaySlideData inputData = question.SequencePages[j];

                    if (inputData.SequenceType == AllPlaySequenceType.VideoInfo)
                    {
                        CheckVideoFile(inputData);
                    }
                }
            }

            string savedPath = PlayerPrefs.GetString("FileName");
            savedPath = Path.GetDirectoryName(savedPath);
            ErrorLog.Instance.AddMessageDontDisplay(string.Format("<br><align=\"center\">These videos should be placed in your project folder:<br>{0}<size=100%>", savedPath));
        }
        
        private void CheckVideoFile(AllPlaySlideData slideToCheck)
        {
            string savedPath = PlayerPrefs.GetString("FileName");
            savedPath = Path.GetDirectoryName(savedPath);

            string videoFileName = slideToCheck.VideoFileName;
                
            var di = new DirectoryInfo(savedPath);
            // Matches any file whose name starts with the video name and has an extension, so
            // "intro" finds intro.mp4 and also introduction.mov.
            var files = di.GetFiles(videoFileName + "*.*");

            int filesFound =0;
            // Only whether at least one match exists matters; the loop stops after the first.
            foreach (var file in files)
            {
                filesFound++;
                break;
            }

            if (filesFound == 0)
            {
                // Reports the slide by its one-based sequence number, the same number the barcode
                // carried.
                ErrorLog.Instance.DisplayMessageAdd(String.Format("<size=60%><indent=15%><align=\"left\">- {0} (Slide {1})</indent>", videoFileName, slideToCheck.sequenceNumber + 1), true);
                missingVideoCount++;
            }
        }

        /// <summary>
        /// Counts Done and Hidden tiles over the tiles that have questions; advancing needs every
        /// question's tile to be Done and at least one tile to be visible. With 10 questions all
        /// Done, 10 hidden gives false and 9 hidden gives true. An empty list, or more questions
        /// than tiles, always gives false.
        /// </summary>
        public override bool CheckQuestions()
        {
            int count = 0;
            int hiddenCount = 0;

            for (int i = 0; i < AllPlayGameData.Instance.Questions.Count && i < boardSquaresPreviews.Length; i++)
            {
                if (boardSquaresPreviews[i].Done == true)
                {
                    count++;
                }

                if (boardSquaresPreviews[i].Hidden == true)
                {
                    hiddenCount ++;
                }
            }

            if (count >= AllPlayGameData.Instance.Questions.Count && 
                    count > hiddenCount)
            {
                advance = true;
            }
            else
            {
                advance = false;
            }

            return advance;
        }

        public void SetAnimationType (int value)
        {
            AllPlayGameData.Instance.scoreBoardOption = (AllPlayScoreBoard) value;
        }

        public void SetQuestionBuildOption (int value)
        {
            AllPlayGameData.Instance.questionBuildOption = (AllPlayBuildOption) value;
        }

        public void SetTeamMode (bool value)
        {
            AllPlayGameData.Instance.teamChoice = value;
        }

        /// <summary>
        /// Any value other than 0 selects individual mode.
        /// </summary>
        public void SetTeamMode (int value)
        {
            // 0 = Teams :: 1 = Individual
            if (value == 0)
            {
                SetTeamMode(true);
            }
            else 
            {
                SetTeamMode(false);
            }
        }

        /// <summary>
        /// Only 0 and 1 change the setting; any other value leaves it as it was.
        /// </summary>
        public void SetNumericTimer(int value)
        {
            if (value == 0)
            {
                AllPlayGameData.Instance.numericTimer = true;
            }
            if (value == 1)
            {
                AllPlayGameData.Instance.numericTimer = false;
            }
        }

        public void SetLoginMode (int value)
        {
            AllPlayGameData.Instance.loginType = (KeypadLogin) value;
        }
   
        /// <summary>
        /// Builds the tile pool under the grid holder; each tile keeps its index, so opening tile i
        /// edits question i.
        /// </summary>
        public void GenerateTiles(int amount)
        {
            boardSquaresPreviews = new AllPlayBackendPreviewButton[amount];
            
            for (int i = 0; i < amount; i++)
            {
                var thisSpot = Instantiate(_boardTilePrefab, boardSquaresPreviewHolder.transform);
                thisSpot.pairedQuestionIndex = i;

                boardSquaresPreviews[i] = thisSpot;
            }
        }
    }
}
