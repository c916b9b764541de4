/*
 * Builds the editor's preview board for this game type from imported PDF pages. CreateNewGameData
 * replaces the shared RWPGameData and builds a fixed pool of tile buttons through GenerateTiles.
 * The CreatePreviewBoard coroutine then resets the tiles. When not editing, it reads one barcode
 * per page, groups the pages into question sequences, gives each tile its question's thumbnail,
 * and finally calls UpdatePreviewBoard and CheckQuestions before pushing the QuestionPanel state.
 * Tile i always stands for Questions[i], and a tile's sibling position reflects that question's
 * CurrentSequenceOrderInGame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections;
using SFB;
namespace RWP
{
    [System.Serializable()]
    public class RWPBackendManager : Backend.BackendManager
    {
        /// <summary>
        /// Number of tiles GenerateTiles builds for a new game; every loop stops at the tile array
        /// length, so questions past this count get no tile.
        /// </summary>
        [SerializeField]
        private int _tileCount = 50;

        /// <summary>
        /// Instantiated once per tile by GenerateTiles.
        /// </summary>
        [SerializeField]
        protected RWPBackendPreviewButton _boardTilePrefab;

        public RWPBackendPreviewButton[] rwpBoardSquaresPreviews;

        /// <summary>
        /// The setter casts to RWPBackendPreviewButton[]; an array whose runtime element type is
        /// only the base type makes this cast throw InvalidCastException.
        /// </summary>
        public override BackendPreviewButton[] boardSquaresPreviews
        {
            get
            {
                return rwpBoardSquaresPreviews;
            }

            set
            {
                rwpBoardSquaresPreviews = (RWPBackendPreviewButton[])value;
            }

        }

        /// <summary>
        /// The import button is only told a path was selected when the base setup succeeded; the
        /// base result is returned unchanged.
        /// </summary>
        public override bool SetupFromEdit()
        {
            bool success = base.SetupFromEdit();

            if (success)
            {
                mainImportButton.PathSelected();

            }
            
            return success;
        }

        /// <summary>
        /// Counts done and hidden tiles over the questions, stopping at whichever of the question
        /// list or tile array is shorter, then stores the verdict in advance. Example: 3 questions,
        /// 3 done, 1 hidden gives true; 3 done and 3 hidden gives false; no questions gives 0 &gt;
        /// 0, so false; more questions than tiles means doneCount can never reach the count.
        /// </summary>
        public override bool CheckQuestions()
        {
            int doneCount = 0;
            int hiddenCount = 0;

            for (int i = 0; i < RWPGameData.Instance.Questions.Count; i++)
            {
                if (i >= boardSquaresPreviews.Length)
                {
                    break;
                }

                if (boardSquaresPreviews[i].Done)
                {
                    doneCount++;
                }

                if (boardSquaresPreviews[i].Hidden)
                {
                    hiddenCount++;
                }
            }

            if (doneCount >= RWPGameData.Instance.Questions.Count && doneCount > hiddenCount)
            {
                advance = true;
            }
            else
            {
                advance = false;
            }
            return advance;
        }


        /// <summary>
        /// The save path is taken from the "FileName" player preference before the tile pool is
        /// rebuilt.
        /// </summary>
        public override void CreateNewGameData()
        {
            RWPGameData.Instance = new RWPGameData();
            RWPGameData.Instance.SavePath = PlayerPrefs.GetString("FileName");

            GenerateTiles(_tileCount);
        }

        public override void PlayGame()
        {
            SaveButton();
            SceneManager.LoadSceneAsync(Utility.rwpPlaySceneName);
        }

		/// <summary>
		/// Updates the preview board based on the information currently in RWPGameData
		/// </summary>
        public override void UpdatePreviewBoard()
        {
            // Each tile moves to the sibling slot named by its question's play order and is marked
            // done; the loop is bounded by both lengths.
            for (int i = 0; i < RWPGameData.Instance.Questions.Count && i < boardSquaresPreviews.Length; i++)
            {
                boardSquaresPreviews[i].transform.SetSiblingIndex(RWPGameData.Instance.Questions[i].CurrentSequenceOrderInGame);
                boardSquaresPreviews[i].Done = true;
            }
        }

		public override void Setup()
		{
			base.Setup();
			// Assigned after base.Setup so these RWP codes are the values left in place.
			gameType = (int)GameTypes.RWP;
			extentensionType = (int)ExtensionType.RWP;
		}

		public override IEnumerator CreatePreviewBoard()
        {
            // Every tile is first put back in array order, hidden and given a placeholder sprite
            // built from missingTexture, one tile per frame.
            Texture2D defaultTexture = missingTexture;
            previewSprite = Sprite.Create(defaultTexture, new Rect(0, 0, defaultTexture.width, defaultTexture.height), new Vector2(0.5f, 0.5f), 100);

            for (int i = 0; i < boardSquaresPreviews.Length; i++)
            {
                
                boardSquaresPreviews[i].transform.SetSiblingIndex(i);
                boardSquaresPreviews[i].gameObject.SetActive(false);

				//Set this tile's preview image as a default first
				boardSquaresPreviews[i].questionImage.sprite = previewSprite;


                yield return null;
            }

            int pageCount = GetPageCount();

            //If we're editing an existiong game, there's no need to go through the whole loop as the game data has already been set
            if (!isEditing)
            {
                // First pass: one barcode per page, with the progress bar advancing 1/pageCount
                // per page.
                string[] barCodeData = new string[pageCount];
                importProgressPanel.SetMessage("Checking PDF barcodes...");

                //Read the barcodes first
                for (int i = 0; i < pageCount; i++)
                {
                    barCodeData[i] = GetBarcodeFromPage(i);
                    yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(1f / pageCount));
                }

                RWPGameData.Instance.Questions = new List<QuestionSequence>();

                importProgressPanel.SetMessage("Reading barcode data...");

				//Go througha ch barcode info, parse it, and use it to fill out the questions with data
				for (int i = 0; i < barCodeData.Length; i++)
                {

                    Debug.Log(barCodeData[i]);
                    string[] barCodeSplitData = Utility.SplitBarcode(barCodeData[i]);

                    // Field 1 is a one-based sequence number, so "3" becomes index 2; field 2 is
                    // read as the slide type. int.Parse throws on a non-numeric field.
                    int barcodeIndex = int.Parse(barCodeSplitData[1]) - 1;

                    //Texture
                    Texture2D slideTexture = GetTextureFromPage(i);

					//Type
					SlideType slideType = (SlideType)int.Parse(barCodeSplitData[2]);

					//Data
					SlideData newData = new SlideData(i, slideType, barcodeIndex, slideTexture);


                    QuestionSequence thisSequence;
                    //If we've already got the question in our list based on the barcode index, this page is one of
                    //multiple part of that question
                    if (barcodeIndex >= RWPGameData.Instance.Questions.Count || RWPGameData.Instance.Questions[barcodeIndex] == null)
                    {
                        thisSequence = new QuestionSequence(barcodeIndex, slideType, true);

                        while (RWPGameData.Instance.Questions.Count <= barcodeIndex)
                        {
                            RWPGameData.Instance.Questions.Add(null);
                        }
                    }
                    else
                    {
                        thisSequence = RWPGameData.Instance.Questions[barcodeIndex];
                    }

                    //Info slide check
                    if (thisSequence.SequenceType == SlideType.Info)
                    {
                        if (slideType != thisSequence.SequenceType)
                        {
                            thisSequence.SequenceType = slideType;
                        }
                    }


					//Add thumb slide if it's present
					thisSequence.SetTexture(slideTexture);

					// Ends as the last page index seen for this sequence.
					thisSequence.displayPageNumber = i;

					//Add Slidedata to list
					thisSequence.SequencePages.Add(newData);

                    // Pages sharing a barcode index land in the same sequence, in page order.
                    RWPGameData.Instance.Questions[barcodeIndex] = thisSequence;
					
                    yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(1f / barCodeData.Length));
                }
                // sequence numbers that no page carries leave no question
                RWPGameData.Instance.Questions.RemoveAll(q => q == null);
                // Play order is renumbered to match list position, so sequence numbers 1 and 3
                // become orders 0 and 1.
                for (int i = 0; i < RWPGameData.Instance.Questions.Count; i++)
                {
                    RWPGameData.Instance.Questions[i].CurrentSequenceOrderInGame = i;
                }
            }

            yield return null;

			// Runs for both new imports and edits, since edits skip the parsing block.
			foreach (QuestionSequence iQuestion in RWPGameData.Instance.Questions)
            {
                iQuestion.UpdateSetupValues();
            }

            int questionCount = RWPGameData.Instance.Questions.Count;

			importProgressPanel.SetMessage("Creating board tiles...");
            // One tile per question, each showing its thumbnail slide as a sprite.
            for (int i = 0; i < questionCount; i++)
            {
                if (i >= boardSquaresPreviews.Length)
                {
                    break;
                }
                QuestionSequence thisQuestion = RWPGameData.Instance.Questions[i];


				//Enable the square
				boardSquaresPreviews[i].gameObject.SetActive(true);


				//Set the square's image
				Texture2D squareTexture = thisQuestion.GetThumbnailSlide().GetTexture();
				previewSprite = Sprite.Create(squareTexture, new Rect(0, 0, squareTexture.width, squareTexture.height), new Vector2(0.5f, 0.5f), 100);
				boardSquaresPreviews[i].questionImage.sprite = previewSprite;


				// A fresh import marks every tile done and visible; when editing, a tile is hidden
				// exactly when its question is not used.
				if (!isEditing)
                {
                    boardSquaresPreviews[i].Done = true;
                    boardSquaresPreviews[i].Hidden = false;
                }
                else
                {
                    boardSquaresPreviews[i].Hidden = !thisQuestion.IsUsed;

                }


				yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(1f / questionCount));
			}

			loadingImages = false;
			
            UpdatePreviewBoard();

            importProgressPanel.Deactivate();

            // isEditing is cleared before the advance check so the next board build parses
            // barcodes again.
            isEditing = false;
            CheckQuestions();

            Resources.UnloadUnusedAssets();

			Backend.StateManager.PushState(Backend.State.QuestionPanel);
            yield return null;
        }

        /// <summary>
        /// Destroys any existing tile objects, skipping null slots, then instantiates amount new
        /// tiles under the holder; each tile's pairedQuestionIndex equals its array position.
        /// </summary>
        public void GenerateTiles(int amount)
        {
            //Destroy exisitng tiles
            for (int i = 0; i < boardSquaresPreviews.Length; i++)
            {
                if (boardSquaresPreviews[i] != null)
                {
                    Destroy(boardSquaresPreviews[i].gameObject);
                }
            }
            boardSquaresPreviews = new RWPBackendPreviewButton[amount];

            //Craete new tiles
            for (int i = 0; i < amount; i++)
            {
                RWPBackendPreviewButton newTile = Instantiate(_boardTilePrefab);
                newTile.transform.parent = boardSquaresPreviewHolder.transform;
                newTile.pairedQuestionIndex = i;
                boardSquaresPreviews[i] = newTile;
            }
        }
    }
}
