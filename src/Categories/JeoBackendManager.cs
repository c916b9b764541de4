/*
 * Imports a categories game from a PDF into the editor by reading fixed page positions: category
 * headers at pages 0, 11, 22, 33 and 44, the final category header at 55, the final question at 56
 * with its display page at 57, and info pages from 58 on. CreatePreviewBoard is a coroutine that
 * builds or reuses the 5 by 5 question data, reads header barcodes for category names, links info
 * pages to questions, then fills each preview tile and reports progress in equal steps.
 * GenerateTiles, called from Setup or UpdatePreviewBoard, must have run first so
 * previewBoard.previewTiles exists.
 */
using System.Collections;
using Feud;
using Paroxe.PdfRenderer;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Backend;

namespace Categories
{
    public class JeoBackendManager : BackendManager
    {
        [SerializeField]
        int defaultThemeIndex = 2;
        public JeoBackendBoard previewBoard;
        public JeoBackendPreviewButton finalQuestion;
        public TMP_InputField finalCategory;

        public JeoCatManager categories;
        public JeoColumnManager columns;

        int maxCategories = 5;
        int maxQuestionsPerCat = 5;
        /// <summary>
        /// Each category spans 11 pages, a header followed by five question and display page pairs;
        /// the last entry is the final category's header.
        /// </summary>
        int[] catHeaderPages = {0, 11, 22, 33, 44, 55};

        public override BackendPreviewButton[] boardSquaresPreviews
        {
            get => previewBoard.GetTiles();
            set => previewBoard.SetTiles((JeoBackendPreviewButton[]) value);
        }

        public override void Setup()
        {
            base.Setup();
            previewBoard.GenerateTiles(maxQuestionsPerCat, maxCategories);
            categories.SetCategoryLabels(JeoGameData.Instance.currentRows);
            columns.SetColumnLabels(JeoGameData.Instance.currentColumns);

            gameType = 1;
            extentensionType = (int)ExtensionType.Categories;
        }

        public override bool CheckQuestions()
        {
            // Always reports the questions as ready, so no content check blocks advancing.
            advance = true;
            return advance;

        }

        public override void CreateNewGameData()
        {
            JeoGameData.Instance = new JeoGameData();
            JeoGameData.Instance.SavePath = PlayerPrefs.GetString("FileName");
        }

        public override IEnumerator CreatePreviewBoard()
        {
            var tex = missingTexture;

            var pageCount = GetPageCount();
            // While editing, the loaded Questions array is kept; only a fresh import creates new
            // question data.
            if (!isEditing)
            {
                JeoGameData.Instance.Questions = new JeoQuestionData[maxQuestionsPerCat, maxCategories];

                for (var cat = 0; cat < maxCategories; cat++)
                {
                    for (var quest = 0; quest < maxQuestionsPerCat; quest++)
                    {
                        var thisQuestion = new JeoQuestionData();
                        thisQuestion.pointValue = JeoGameData.Instance.columnScores[quest];
                        // Pages step by 11 per category and by 2 per question, so category 1,
                        // question 2 gives question page 16 and display page 17.
                        thisQuestion.questionPage = 1 + quest * 2 + cat * 11;
                        thisQuestion.displayPageNumber = 2 + quest * 2 + cat * 11;
                        thisQuestion.SetQuestionTexture();
                        thisQuestion.SetTexture();
                        JeoGameData.Instance.Questions[quest, cat] = thisQuestion;
                        // Each of the 25 tiles adds 1/25 = 0.04 of progress.
                        var thisValue = 1f / (maxCategories * maxQuestionsPerCat);
                        yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(thisValue));
                    }
                }
            }

            importProgressPanel.SetMessage("Creating board tiles...");
            previewBoard.SetSize(JeoGameData.Instance.currentColumns, JeoGameData.Instance.currentRows);
            for (var i = 0; i < catHeaderPages.Length; i++)
            {
                var thisHeaderPage = catHeaderPages[i];
                var barcode = GetBarcodeFromPage(thisHeaderPage);
                if (string.IsNullOrEmpty(barcode))
                    continue;

                // The name is the text between a pair of $$ markers in the header page's barcode;
                // pages with no barcode or no markers leave the stored name unchanged.
                var headerRegex = new System.Text.RegularExpressions.Regex(@"\$\$[\s\S]*?\$\$");
                if (!headerRegex.IsMatch(barcode)) continue;
                var thisMatch = headerRegex.Matches(barcode)[0].ToString();
                // Strips the two leading and two trailing $ signs, so "$$Science$$" becomes
                // "Science".
                thisMatch = thisMatch.Substring(2, thisMatch.Length - 4);
                // The last header page holds the final category, stored apart from the board's
                // category names.
                if (i == catHeaderPages.Length - 1)
                {
                    JeoGameData.Instance.finalCategoryName = thisMatch;
                    finalCategory.text = thisMatch;
                }
                else
                {
                    JeoGameData.Instance.categoryNames[i] = thisMatch;
                }
            }

            // Pages from 58 on are info pages; the second and third barcode fields give the
            // 1-based category and question the page belongs to.
            for (var i = 58; i < pageCount; i++)
            {
                var thisBarcode = GetBarcodeFromPage(i);
                if (string.IsNullOrEmpty(thisBarcode))
                    continue;
                var splitString = Utility.SplitBarcode(thisBarcode);
                var thisX = int.Parse(splitString[1]) - 1;
                var thisY = int.Parse(splitString[2]) - 1;

                // Questions is indexed [question, category], so category field "3" and question
                // field "2" link the page to Questions[1, 2].
                JeoGameData.Instance.Questions[thisY, thisX].connectedInfoPage = i;
            }

            for (var cat = 0; cat < maxCategories; cat++)
            {
                for (var quest = 0; quest < maxQuestionsPerCat; quest++)
                {
                    var thisQuestion = JeoGameData.Instance.Questions[quest, cat];
                    var thisButton = previewBoard.previewTiles[quest, cat];
                    thisButton.thisQuestion = thisQuestion;
                    var newQuestion = GetBarcodeFromPage(thisQuestion.questionPage);
                    tex = thisQuestion.GetDisplayTexture();
                    thisButton.SetWagerHighlight(thisButton.thisQuestion.wagerQuestion);
                    previewSprite = Sprite.Create(tex,
                        new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
                    thisButton.questionImage.sprite = previewSprite;
                    // Info questions get a masked tile 126 wide; other questions are unmasked and
                    // 166 wide.
                    if (thisButton.thisQuestion.infoQuestion)
                    {
                        thisButton.questionMask.enabled = true;
                        thisButton.GetComponent<RectTransform>().sizeDelta = new Vector2(126, 70);
                    }
                    else
                    {
                        thisButton.questionMask.enabled = false;
                        thisButton.GetComponent<RectTransform>().sizeDelta = new Vector2(166, 70);
                    }

                    // A fresh import marks every tile done and visible; while editing, these flags
                    // are left as they are.
                    if (!isEditing)
                    {
                        thisButton.Done = true;
                        thisButton.Hidden = false;
                    }

                    // The info indicator shows only when connectedInfoPage has a value.
                    if (thisButton.thisQuestion.connectedInfoPage != null)
                    {
                        thisButton.infoIndicator.SetActive(true);
                    }
                    else
                    {
                        thisButton.infoIndicator.SetActive(false);
                    }

                    var thisValue = 1f / (maxCategories * maxQuestionsPerCat);
                    yield return StartCoroutine(importProgressPanel.IncreaseImportProgressSegmented(thisValue));
                }
            }
            // The final question is built anew on every run from fixed pages 56 and 57, outside
            // the 5 by 5 grid.
            var thisFinalQuestion = new JeoQuestionData();
            thisFinalQuestion.questionPage = 56;
            thisFinalQuestion.displayPageNumber = 57;
            thisFinalQuestion.SetQuestionTexture();

            previewSprite = Sprite.Create(thisFinalQuestion.GetDisplayTexture(),
                new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
            finalQuestion.questionImage.sprite = previewSprite;
            finalQuestion.thisQuestion = thisFinalQuestion;
            if (finalQuestion.thisQuestion.infoQuestion)
            {
                finalQuestion.questionMask.enabled = true;
                finalQuestion.GetComponent<RectTransform>().sizeDelta = new Vector2(126, 72);
            }
            else
            {
                finalQuestion.questionMask.enabled = false;
                finalQuestion.GetComponent<RectTransform>().sizeDelta = new Vector2(166, 72);
            }

            loadingImages = false;

            // Once the board is filled, the editor moves to the question panel state and the
            // progress panel closes.
            Backend.StateManager.PushState(Backend.State.QuestionPanel);
            importProgressPanel.Deactivate();
            isEditing = false;
            CheckQuestions();
            Resources.UnloadUnusedAssets();
            yield return null;
        }

        public override void PlayGame()
        {
            SaveButton();
            // The data is saved first, then the play scene loads asynchronously.
            SceneManager.LoadSceneAsync(Utility.categoriesPlaySceneName);
        }

        public override void SetupFresh()
        {
            base.SetupFresh();
            // A fresh game starts with theme index 2 unless defaultThemeIndex is changed in the
            // inspector.
            GeneralGameData.Instance.themeIndex = defaultThemeIndex;
        }

        public override bool SetupFromEdit()
        {
            if (base.SetupFromEdit())
            {
                previewBoard.SetSize(JeoGameData.Instance.currentColumns, JeoGameData.Instance.currentRows);
                // An empty stored name shows "Final Category" in the input field only; the stored
                // value stays empty.
                if (!string.IsNullOrEmpty(JeoGameData.Instance.finalCategoryName))
                {
                    finalCategory.text = JeoGameData.Instance.finalCategoryName;
                }
                else
                {
                    finalCategory.text = "Final Category";
                }

                mainImportButton.PathSelected();
            }

            // Returns true whether or not the base setup succeeded.
            return true;
        }

        public override void UpdatePreviewBoard()
        {
            previewBoard.GenerateTiles(maxQuestionsPerCat, maxCategories);
        }

        public override IEnumerator CheckImport(PDFDocument thisPDF)
        {
            // The PDF is not inspected; the import is marked successful at once.
            importProgressPanel.Reset("Checking PDF...");
            ImportSuccess();
            yield return null;
        }

        public void ChangeFinalCategory(string value)
        {
            JeoGameData.Instance.finalCategoryName = value;
        }
    }
}
