using System.IO;
using System.Linq;
using Categories;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // Categories: the editor and the show.
    public class CategoriesTests : EngineTest
    {
        static string TemplatePdf { get { return Path.Combine(Application.streamingAssetsPath, "PDFs", "Categories Template.pdf"); } }

        ErrorLog Errors()
        {
            GameObject go = Go("ErrorLog");
            go.SetActive(false);
            var log = go.AddComponent<ErrorLog>();
            log.textMessage = Add<TextMeshProUGUI>(go);
            Set(log, "_contentPanel", Go("Content", go));
            go.SetActive(true);
            return log;
        }

        JeoBackendPreviewButton PreviewTile(GameObject go)
        {
            go.AddComponent<Button>();
            var tile = go.AddComponent<JeoBackendPreviewButton>();
            tile.highlight = Add<Image>(go); tile.questionImage = Add<Image>(go); tile.disabledOverlay = Add<Image>(go);
            tile.questionMask = Add<RectMask2D>(go); tile.infoIndicator = Go("Info", go); tile.wagerHighlight = Add<Image>(go);
            tile.pointLabel = Add<TextMeshProUGUI>(go);
            return tile;
        }

        // The Categories editor scene: the board preview, category and value fields, wager panel
        // and import button. The scene wakes with Start.
        JeoBackendManager Editor()
        {
            Add<Backend.ObjectStateManagerBackend>();
            Errors();
            GameObject go = Go("Backend");
            var backend = go.AddComponent<JeoBackendManager>();
            backend.targetGameType = GameTypes.Jeopardy;
            backend.importProgressPanel = Add<ImportPanel>();
            Set(backend.importProgressPanel, "_importProgressBar", Add<Image>());
            Set(backend.importProgressPanel, "_importMessage", Add<TextMeshProUGUI>());
            Set(backend.importProgressPanel, "_quitButton", Go());
            backend.mainImportButton = Add<ImportQuestions>();
            backend.mainImportButton.examplePDFName = "Categories Template.pdf";
            Set(backend.mainImportButton, "_minPageCount", 58);
            backend.missingTexture = new Texture2D(4, 4);
            var board = backend.previewBoard = Add<JeoBackendBoard>();
            board.rowGroups = Enumerable.Range(0, 5).Select(i => Add<HorizontalLayoutGroup>(board.gameObject)).ToArray();
            board.prefabObject = PreviewTile(Prefab("Tile"));
            var wager = board.wagerPanel = Add<JeoWagerPanel>();
            wager.slideImage = Add<Image>(wager.gameObject); wager.wagerToggle = Add<Toggle>(wager.gameObject);
            wager.barcodeMask = Add<RectMask2D>(wager.gameObject);
            Set(wager, "showInfoSlide", Add<Button>(wager.gameObject));
            wager.wagerToggle.onValueChanged.AddListener(wager.SetWager);
            backend.finalQuestion = PreviewTile(Go("Final"));
            backend.finalCategory = Add<TMP_InputField>();
            backend.categories = board.categoryGroup = Add<JeoCatManager>();
            backend.categories.board = board;
            backend.categories.catDropDown = Add<TMP_Dropdown>();
            backend.categories.catDropDown.AddOptions(new System.Collections.Generic.List<string> { "3", "4", "5" });
            backend.categories.catDropDown.onValueChanged.AddListener(backend.categories.SetNumberOfCats);
            backend.categories.categories = Enumerable.Range(0, 5).Select(i =>
            {
                var field = Add<JeoCatField>();
                field.catNumber = i;
                field.textField = Add<TMP_InputField>(field.gameObject);
                return field;
            }).ToArray();
            backend.columns = board.columnGroup = Add<JeoColumnManager>();
            backend.columns.board = board;
            backend.columns.columnDropDown = Add<TMP_Dropdown>();
            backend.columns.columnDropDown.AddOptions(new System.Collections.Generic.List<string> { "3", "4", "5" });
            backend.columns.columnDropDown.onValueChanged.AddListener(backend.columns.SetNumberOfColumns);
            backend.columns.columns = Enumerable.Range(0, 5).Select(i =>
            {
                var field = Add<JeoColumnScore>();
                field.catNumber = i;
                field.textField = Add<TMP_InputField>(field.gameObject);
                return field;
            }).ToArray();
            return backend;
        }

        [Fact]
        public void ImportBuildsThePreviewBoardFromTheBarcodes()
        {
            string feud = Path.Combine(Dir, "feud.pdf");
            TestPdf.Write(feud, "3|1|4|100|80|60|40");
            string tooShort = Path.Combine(Dir, "short.pdf");
            TestPdf.Write(tooShort, "1|1|0|$$Animals$$", "1|1|1");
            JeoBackendManager backend = Editor();
            Start();

            SFB.StandaloneFileBrowser.QueueAnswer(feud);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Assert.Equal("Ooops... This is a Feud Question File and we were expecting one for Categories.<br>", ErrorLog.Instance.textMessage.text);
            SFB.StandaloneFileBrowser.QueueAnswer(tooShort);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Assert.StartsWith("Not enough pages in pdf file, 2 in current file, 58 pages required.", ErrorLog.Instance.textMessage.text);

            backend.mainImportButton.PlaceHolderPDFSelected();
            Run(() => !backend.loadingImages, 1000);
            Assert.Equal(new[] { "Animals", "Space", "History", "Music", "Food" }, JeoGameData.Instance.categoryNames);
            Assert.Equal("Inventions", backend.finalCategory.text);
            Assert.Equal(58, JeoGameData.Instance.Questions[0, 0].connectedInfoPage);
            Assert.True(backend.previewBoard.previewTiles[0, 0].infoIndicator.activeSelf);
            Assert.False(backend.previewBoard.previewTiles[1, 0].infoIndicator.activeSelf);
            Assert.Equal(56, backend.finalQuestion.thisQuestion.questionPage);
            Assert.NotNull(backend.finalQuestion.questionImage.sprite);
            Assert.All(backend.previewBoard.GetTiles(), t => Assert.True(t.Done));
        }
    
        [Fact]
        public void EditedBoardIsSavedAndReopenedForEditing()
        {
            string package = Path.Combine(Dir, "Quiz-cat.gsp");
            PlayerPrefs.SetString("FileName", package);
            PlayerPrefs.SetString("currentversion", "1.0.00");
            JeoBackendManager backend = Editor();
            var orientation = Add<BoardOrientationToggle>();
            orientation.background = Add<Image>(); orientation.leftActiveGroup = Go(); orientation.rightActiveGroup = Go();
            Start();
            backend.mainImportButton.PlaceHolderPDFSelected();
            Run(() => !backend.loadingImages, 1000);

            backend.categories.categories[1].SetCategory("Planets");
            backend.columns.columns[2].SetColumn("350");
            backend.categories.catDropDown.value = 1;
            backend.columns.columnDropDown.value = 0;
            Assert.False(backend.previewBoard.rowGroups[4].gameObject.activeSelf);
            Assert.False(backend.previewBoard.previewTiles[3, 0].gameObject.activeSelf);
            JeoBackendPreviewButton tile = backend.previewBoard.previewTiles[2, 1];
            tile.GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.True(backend.previewBoard.wagerPanel.gameObject.activeSelf);
            backend.previewBoard.wagerPanel.wagerToggle.isOn = true;
            Assert.True(tile.wagerHighlight.gameObject.activeSelf);
            backend.ChangeFinalCategory("Robots");
            orientation.ChangeOrientation(true);
            backend.SaveButton();
            Assert.True(File.Exists(package));

            NextScene();
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            Start();
            Run(() => !backend.loadingImages && JeoGameData.Instance.Questions[0, 0].GetDisplayTexture() != null, 1000);
            Engine.Frame(2);
            JeoGameData data = JeoGameData.Instance;
            Assert.Equal("Planets", data.categoryNames[1]);
            Assert.Equal(350, data.columnScores[2]);
            Assert.Equal(4, data.currentRows);
            Assert.Equal(3, data.currentColumns);
            Assert.True(data.Questions[2, 1].wagerQuestion);
            Assert.Equal("Robots", data.finalCategoryName);
            Assert.True(data.verticalBoard);
            Assert.Equal("Planets", backend.categories.categories[1].textField.text);
            Assert.False(backend.previewBoard.rowGroups[4].gameObject.activeSelf);
            Assert.True(backend.previewBoard.previewTiles[2, 1].wagerHighlight.gameObject.activeSelf);
        }
    }
}
