/*
 * Editor-side setup for the survey round. It checks the imported PDF, reads each page's QR code
 * into question data, renders the pages into preview tiles and decides whether the game may start.
 * CheckImport only confirms that there is at least one page before calling ImportSuccess.
 * CreatePreviewBoard then runs as a coroutine, updating importProgressPanel as it goes, and
 * finishes by setting advance through CheckQuestions and pushing the QuestionPanel state.
 * Questions live in FeudGameData.Instance and previews in boardSquaresPreviews, and the two are
 * matched by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Backend;
using Paroxe.PdfRenderer;

namespace Feud
{
    public class FeudBackendManager : BackendManager
    {
        /// <summary>
        /// The explicit cast throws if the shared instance is a different manager type.
        /// </summary>
        public new static FeudBackendManager Instance
        {
            get { return (FeudBackendManager) _instance; }
            set { _instance = value; }
        }

        //boardPreview Variables
        public FeudBackendPreviewButton[] feudBoardSquaresPreviews; // 6 previews, one per 'question'

        //Team Info Panels
        public BackendTeamManager[] teamInfoPanels;

        //Prefabs
        public GameObject boardButtonPrefab;

        public override void Setup()
        {
            base.Setup();
            gameType = (int) GameTypes.Feud;
            //Clear buzzer assignments past the first two teams.
            for (var j = 2; j < FeudGameData.Instance.teamBuzzers.Length; j++)
            {
                // Only the first two teams keep their buzzer assignments; every later entry is
                // blanked.
                FeudGameData.Instance.teamBuzzers[j] = "";
            }

            extentensionType = (int) ExtensionType.Feud;

            // Runs from 0 to numberOfTeams inclusive but touches only indexes that have a panel.
            // With 2 panels and numberOfTeams 2, panels 0 and 1 are initialized.
            for (int i = 0; i <= FeudGameData.Instance.numberOfTeams; i++)
            {
                if (i < teamInfoPanels.Length)
                {
                    teamInfoPanels[i].Initialize(i, FeudGameData.Instance.TeamColors[i],
                        FeudGameData.Instance.teamNames[i], FeudGameData.Instance.teamBuzzers[i]);
                }
            }
        }

        public override bool SetupFromEdit()
        {
            bool success = base.SetupFromEdit();

            if (success)
            {
                // After a successful base load, the import button takes its path again and the
                // preview tiles are reordered by question order.
                mainImportButton.PathSelected();

                UpdatePreviewBoard();
            }

            return success;
        } //Call this when coming back to an existing edit.

        /// <summary>
        /// The PDF needs at least one page; otherwise the error is reported and ImportSuccess is
        /// never called.
        /// </summary>
        public override IEnumerator CheckImport(PDFDocument thisPDF)
        {
            ResetErrorText();

            pdfDocument = GeneralGameData.Instance.ThisPDF;

            //Check page count for correct amount. Should be 1 page per question.
            if (pdfDocument.GetPageCount() < 1)
            {
                ErrorHandler("Not enough pages in pdf file, " + pdfDocument.GetPageCount() +
                             "pages in file, 1 page required.");
                yield break;
            }

            ImportSuccess();

            yield return null;
        }

        //Board Preview Stuff
        public override BackendPreviewButton[] boardSquaresPreviews
        {
            get
            {
                return feudBoardSquaresPreviews;
            }
            // The setter needs an array that really is FeudBackendPreviewButton[]; any other array
            // type makes the cast throw.
            set { feudBoardSquaresPreviews = (FeudBackendPreviewButton[]) value; }
        }

        /// <summary>
        /// Multiplier on each page's share of the progress bar during rendering.
        /// </summary>
        private readonly float previewBoardProgressBarWeight = 1;

        public override IEnumerator CreatePreviewBoard()
        {
            var newTexture = missingTexture;

            previewSprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height),
                new Vector2(0.5f, 0.5f), 100);

            //Update all question previews with the missingTexture.
            foreach (var question in boardSquaresPreviews)
            {
                var tempQuestion = (FeudBackendPreviewButton) question;

                // Each preview is hidden and shows the missingTexture sprite until its page is
                // rendered below.
                tempQuestion.gameObject.SetActive(false);
                tempQuestion.questionImage.sprite = previewSprite;
            }

            //initialize renderer
            pdfDocument = GeneralGameData.Instance.ThisPDF;

            var renderer = new PDFRenderer();

            //Update board with barcode and render board tiles.
            var length = pdfDocument.GetPageCount();

            // Pages beyond the number of preview tiles are ignored.
            if (length > boardSquaresPreviews.Length)
            {
                length = boardSquaresPreviews.Length;
            }

            // When editing, the existing Questions are kept and only the page images are rendered
            // again.
            if (!isEditing)
            {
                //Check barcodes
                string[] barCodeData = new string[length];
                string message;

                message = "Checking PDF barcodes...";
                importProgressPanel.SetMessage(message);

                for (var i = 0; i < length; i++)
                {
                    barCodeData[i] = GetBarcodeFromPage(i);
                    // Each page advances the progress bar by 1/length; with 4 pages, that is 0.25
                    // per step.
                    yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(1f / length));
                }

                //Create Question BarCode Data
                FeudGameData.Instance.Questions = new FeudQuestionData[length];

                message = "Reading barcode data...";
                importProgressPanel.SetMessage(message);

                for (var i = 0; i < barCodeData.Length; i++)
                {
                    // Element 1 of the split barcode is the answer count, and the elements after
                    // it are the answer scores; int.Parse throws on a non-numeric field. Example:
                    // a count of 3 sets AnswerCount to 2 and reads the scores from elements 2, 3
                    // and 4 into AnswerScores 0 to 2.
                    string[] barCodeArray = Utility.SplitBarcode(barCodeData[i]);
                    var newQuestion = new FeudQuestionData(i);

                    int tempPointValues; //Use individual answer scores from QR code
                    int tempCount;
                    tempCount = int.Parse(barCodeArray[1]);
                    newQuestion.AnswerCount = tempCount - 1; //Minus 1 so that the total includes the 0 index addition
                    for (var q = 0; q < tempCount; q++)
                    {
                        tempPointValues = int.Parse(barCodeArray[q + 2]);
                        newQuestion.AnswerScores[q] = tempPointValues;
                    }


                    FeudGameData.Instance.Questions[i] = newQuestion;
                }
            } //End If(!isEditing)

            for (var i = 0; i < length; i++)
            {
                string message;
                message = "Checking PDF barcodes...";
                importProgressPanel.SetMessage(message);

                var thisQuestion = FeudGameData.Instance.Questions[i];
                boardSquaresPreviews[i].gameObject.SetActive(true);

                // Each page is rendered to a 1024 by 1024 texture, which serves both as the
                // question's stored texture and as the preview sprite.
                newTexture = renderer.RenderPageToTexture(pdfDocument.GetPage(i), 1024, 1024);
                previewSprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height),
                    new Vector2(0.5f, 0.5f), 100);

                thisQuestion.ThisTexture = newTexture;

                boardSquaresPreviews[i].questionImage.sprite = previewSprite;

                // Done, Hidden and the label come from the question data, so CheckQuestions below
                // sees the new state.
                boardSquaresPreviews[i].Done = thisQuestion.CheckDone();
                boardSquaresPreviews[i].Hidden = !thisQuestion.Active;
                boardSquaresPreviews[i].SetQuestionLabel(i);

                FeudGameData.Instance.Questions[i] = thisQuestion;

                yield return
                    StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(1f / length *
                                                                                       previewBoardProgressBarWeight));
            }

            // Releases assets that are no longer referenced now that every page has been rendered.
            Resources.UnloadUnusedAssets();


            loadingImages = false;
            //Deactivate panel and make next panel active
            importProgressPanel.Deactivate();
            // Clearing isEditing makes the next run read the barcodes again.
            isEditing = false;

            //check if we have enough questions to continue on
            CheckQuestions();

            StateManager.PushState(State.QuestionPanel);


            yield return null;
        }

        /// <summary>
        /// Moves preview i to sibling position QuestionIndex of question i, so the tiles are listed
        /// in question order.
        /// </summary>
        public override void UpdatePreviewBoard()
        {
            //Organize tiles by group order.
            for (var i = 0; i < FeudGameData.Instance.Questions.Length; i++)
            {
                boardSquaresPreviews[i].transform
                    .SetSiblingIndex(FeudGameData.Instance.Questions[i].QuestionIndex);
            }
        }

        public void ResetErrorText()
        {
        }

        public void ErrorHandler(string errorMessage)
        {
        }

        //Sets the point value of an answer of a question.
        //answer indicates which placement the answer is from top (0) to bottom.
        public void UpdatePointValue(int question, int answer, int points)
        {
            // Overwrites the score that the QR code gave for that answer slot.
            FeudGameData.Instance.Questions[question].AnswerScores[answer] = points;
        }

        //This takes the place of checking for answer text typed in, since we are using barcode data to read the answers.
        public override bool CheckQuestions()
        {
            // Advancing requires every question's preview to be Done and more previews done than
            // hidden. With six questions all done, six hidden gives false and five hidden gives
            // true. Preview indexes must cover every question.
            int doneCount = 0;
            int hiddenCount = 0;

            for (var k = 0; k < FeudGameData.Instance.Questions.Length; k++)
            {
                if (boardSquaresPreviews[k].Done)
                {
                    doneCount++;
                }

                if (boardSquaresPreviews[k].Hidden)
                {
                    hiddenCount++;
                }
            }

            if (doneCount >= FeudGameData.Instance.Questions.Length && doneCount > hiddenCount)
            {
                advance = true;
            }
            else
            {
                advance = false;
            }


            return advance;
        } //End Check

        public override void PlayGame()
        {
            // The game is saved before the play scene starts loading asynchronously.
            SaveButton();
            SceneManager.LoadSceneAsync(Utility.feudPlaySceneName);
        }

        public override void CreateNewGameData()
        {
            FeudGameData.Instance = new FeudGameData();
            // The save path comes from the FileName player preference.
            FeudGameData.Instance.SavePath = PlayerPrefs.GetString("FileName");

            //create question tiles for use in game.
            GenerateTiles(boardSquaresPreviewHolder.transform.childCount);
        }

        public void GenerateTiles(int amount)
        {
            // Assigning through the property builds a FeudBackendPreviewButton array, which the
            // setter's cast accepts. amount must be at least the holder's child count, and any
            // extra slots stay null.
            boardSquaresPreviews = new FeudBackendPreviewButton[amount];
            //Setup the tiles that are already in the editor.
            for (var i = 0; i < boardSquaresPreviewHolder.transform.childCount; i++)
            {
                boardSquaresPreviews[i] = boardSquaresPreviewHolder.transform.GetChild(i)
                    .GetComponent<FeudBackendPreviewButton>();
            }
        }

        public void SetQuestionPreviewLabelNumbers()
        {
            // Labels show QuestionIndex plus one because SetQuestionLabel makes them 1-based, so
            // index 0 shows 1.
            for (var i = 0; i < FeudGameData.Instance.Questions.Length; i++)
            {
                boardSquaresPreviews[i].SetQuestionLabel(FeudGameData.Instance.Questions[i].QuestionIndex);
            }
        }
    }
}
