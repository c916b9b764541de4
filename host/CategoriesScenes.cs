// Categories: the editor (board preview, category and value fields, wager panel, final question)
// and the show (board, team panels on both screens, timer, wagers, buzzer test, score editing,
// results export).
using System.Collections.Generic;
using System.Linq;
using Categories;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds a board tile for the editor preview: a Button, the preview component, and its
        /// highlight, image, mask, overlay, info child, wager highlight and point label, all made
        /// on or under the given object. It serves both as the board's tile prefab and as the final
        /// question.
        /// </summary>
        static JeoBackendPreviewButton PreviewTile(GameObject go)
        {
            go.AddComponent<Button>();
            var tile = go.AddComponent<JeoBackendPreviewButton>();
            tile.highlight = Add<Image>(go); tile.questionImage = Add<Image>(go); tile.disabledOverlay = Add<Image>(go);
            tile.questionMask = Add<RectMask2D>(go); tile.infoIndicator = Go("Info", go); tile.wagerHighlight = Add<Image>(go);
            tile.pointLabel = Add<TextMeshProUGUI>(go);
            return tile;
        }

        static void CategoriesEditor()
        {
            // The object state manager and the error parts are set up before the backend object is
            // made.
            Add<Backend.ObjectStateManagerBackend>();
            Errors();
            GameObject go = Go("Backend");
            var backend = go.AddComponent<JeoBackendManager>();
            // The Categories editor and show both use the Jeopardy game type.
            backend.targetGameType = GameTypes.Jeopardy;
            Set(backend, "defaultThemeIndex", 0);
            // The import panel gets a progress bar, a message text and a quit object; the import
            // button gets the template name and a page minimum of 58.
            backend.importProgressPanel = Add<ImportPanel>();
            Set(backend.importProgressPanel, "_importProgressBar", Add<Image>());
            Set(backend.importProgressPanel, "_importMessage", Add<TextMeshProUGUI>());
            Set(backend.importProgressPanel, "_quitButton", Go());
            backend.mainImportButton = Add<ImportQuestions>();
            backend.mainImportButton.examplePDFName = "Categories Template.pdf";
            Set(backend.mainImportButton, "_minPageCount", 58);
            // A small 4 by 4 texture is stored as the backend's missing texture.
            backend.missingTexture = new Texture2D(4, 4);
            var board = backend.previewBoard = Add<JeoBackendBoard>();
            board.rowGroups = Enumerable.Range(0, 5).Select(i => Add<HorizontalLayoutGroup>(board.gameObject)).ToArray();
            board.prefabObject = PreviewTile(Prefab("Tile"));
            var wager = board.wagerPanel = Add<JeoWagerPanel>();
            wager.slideImage = Add<Image>(wager.gameObject); wager.wagerToggle = Add<Toggle>(wager.gameObject, "WagerToggle");
            wager.barcodeMask = Add<RectMask2D>(wager.gameObject);
            Set(wager, "showInfoSlide", Add<Button>(wager.gameObject, "InfoSlide"));
            // The InfoSlide button just set on the wager panel is read back, so its object can
            // carry a PreviewInfoSlide that points at the same panel.
            Set(Field<Button>(wager, "showInfoSlide").gameObject.AddComponent<PreviewInfoSlide>(), "_wagerPanel", wager);
            wager.wagerToggle.onValueChanged.AddListener(wager.SetWager);
            backend.finalQuestion = PreviewTile(Go("Final"));
            backend.finalCategory = Add<TMP_InputField>(null, "FinalCategory");
            backend.finalCategory.onEndEdit.AddListener(backend.ChangeFinalCategory);
            // The one JeoCatManager is both the backend's category list and the board's category
            // group, and it also holds the board; the column manager below is linked the same way.
            backend.categories = board.categoryGroup = Add<JeoCatManager>();
            backend.categories.board = board;
            // The dropdown listener gets the option index, not its text, so picking 5 categories
            // passes 2 to SetNumberOfCats.
            backend.categories.catDropDown = Dropdown(backend.categories.gameObject, "NumberOfCategories", "3", "4", "5");
            backend.categories.catDropDown.onValueChanged.AddListener(backend.categories.SetNumberOfCats);
            // Five fields are made whatever the dropdown says. Their names count from 1 but
            // catNumber counts from 0, so Category3 has catNumber 2 and calls SetCategory when its
            // edit ends.
            backend.categories.categories = Enumerable.Range(0, 5).Select(i =>
            {
                var field = Add<JeoCatField>(null, "Category" + (i + 1));
                field.catNumber = i;
                field.textField = field.gameObject.AddComponent<TMP_InputField>();
                field.textField.onEndEdit.AddListener(field.SetCategory);
                return field;
            }).ToArray();
            backend.columns = board.columnGroup = Add<JeoColumnManager>();
            backend.columns.board = board;
            backend.columns.columnDropDown = Dropdown(backend.columns.gameObject, "NumberOfValues", "3", "4", "5");
            backend.columns.columnDropDown.onValueChanged.AddListener(backend.columns.SetNumberOfColumns);
            backend.columns.columns = Enumerable.Range(0, 5).Select(i =>
            {
                // Value fields follow the same pattern: Value2 gets catNumber 1 and calls
                // SetColumn when its edit ends.
                var field = Add<JeoColumnScore>(null, "Value" + (i + 1));
                field.catNumber = i;
                field.textField = field.gameObject.AddComponent<TMP_InputField>();
                field.textField.onEndEdit.AddListener(field.SetColumn);
                return field;
            }).ToArray();
            var orientation = Add<BoardOrientationToggle>();
            orientation.background = Add<Image>(orientation.gameObject); orientation.leftActiveGroup = Go("Left", orientation.gameObject); orientation.rightActiveGroup = Go("Right", orientation.gameObject);
            // Unlike the other editors, five timer kinds are passed here: read, ring, answer,
            // bonus and final.
            EditorParts<JeoThemeBackend>("Categories", 5, true, TimerTypes.Read, TimerTypes.Ring, TimerTypes.Answer, TimerTypes.Bonus, TimerTypes.Final);
            var strict = Add<JeoStrictRingInToggle>(null, "StrictRingIns");
            // The strict ring-in toggle is made on its own object and drives EnableStrict.
            strict.thisToggle = strict.gameObject.AddComponent<Toggle>();
            strict.thisToggle.onValueChanged.AddListener(strict.EnableStrict);
        }

        static void CategoriesShow()
        {
            ErrorLog errors = ShowParts();
            var timer = Add<Categories.Timer>();
            // The timer's readout text lives on a Readout child made under the timer.
            timer.timerReadOut = Add<TextMeshProUGUI>(Go("Readout", timer.gameObject));
            Wire(timer);
            GameObject boardObject = Go("Board");
            var board = boardObject.AddComponent<JeoGameBoard>();
            board.layout = boardObject.AddComponent<HVLayoutGroup>();
            // The board is five categories of five tiles, each named by category and row counting
            // from 1, so the second tile of the third category is Tile3-2. Every category gets the
            // whole board object as its boardSize.
            board.categories = Enumerable.Range(0, 5).Select(i =>
            {
                var category = Add<JeoCategoryScript>(boardObject, "Category" + (i + 1));
                category.boardSize = boardObject;
                category.layoutGroup = category.gameObject.AddComponent<HVLayoutGroup>();
                category.boardButtons = Enumerable.Range(0, 5).Select(j =>
                {
                    GameObject tile = Go("Tile" + (i + 1) + "-" + (j + 1), category.gameObject);
                    tile.AddComponent<Button>();
                    return Wire(tile.AddComponent<JeoBoardButtonScript>());
                }).ToArray();
                return Wire(category);
            }).ToArray();
            var controls = Enumerable.Range(0, 5).Select(i => Wire(Add<ContolTeamSetupScript>(null, "ControlTeam" + (i + 1)))).ToArray();
            // Scores and control boxes pair by index, so Team2's score box is tied to
            // ControlTeam2; both arrays then go to the game.
            var scores = Enumerable.Range(0, 5).Select(i => { var score = Add<PlayAreaScoreScript>(null, "Team" + (i + 1)); score.controlScoreBox = controls[i]; return Wire(score); }).ToArray();
            GameObject gameObject = Go("Game");
            // The game object stays inactive while its fields are set and is switched on only
            // after the theme is wired.
            gameObject.SetActive(false);
            var game = gameObject.AddComponent<JeoGameManager>();
            Set(game, "boardObject", board);
            Set(game, "playAreaScores", scores);
            Set(game, "controlAreaScores", controls);
            Set(game, "saveTeamsObject", new GameObject("Teams").AddComponent<NewBoardScript>());
            // Five 4 by 4 textures are given as the default team images.
            Set(game, "defaultTeamImages", Enumerable.Range(0, 5).Select(i => new Texture2D(4, 4)).ToArray());
            GameObject wager = Go("Wager");
            wager.AddComponent<InputField>();
            // The wager object carries an InputField, the wager field script and a WagerEnter
            // pointed at that script; the game receives the object itself.
            var wagerField = Wire(wager.AddComponent<WagerFieldScript>());
            wager.AddComponent<WagerEnter>().wagerField = wagerField;
            Set(game, "WagerField", wager);
            game.webMethods = Web(errors);
            RoomCodes(game.webMethods, true);
            Wire(game);
            foreach (string button in new[] { "yesButton", "noButton", "manualButton", "answerButton" })
                Field<GameObject>(game, button).AddComponent<AnswerButtonScript>().thisManual = button == "manualButton";
            var theme = Add<JeoThemeSetter>();
            theme.themeFolderNames = new[] { "Classic" };
            theme.thisGameType = GameTypes.Jeopardy;
            Set(theme, "categoryHeaderObjects", board.categories);
            Set(theme, "scoreBoxes", scores);
            Wire(theme);
            gameObject.SetActive(true);
            // Return is bound to the category, question and answer buttons, and each of them
            // stands for game.Pass.
            Keypress(KeyCode.Return, new[] { "_showCategoryButton", "_showQuestionButton", "_showAnswerButton" }.Select(b => Clicks(Field<Button>(game, b).gameObject, game.Pass)).ToArray());

            // The control screen's question info, the info slide (shown by its button once the answer has one) and skip to final.
            Follows(Add<TextMeshProUGUI>(null, "QuestionInfo").gameObject, Play.State.Question).AddComponent<CatQuestionInfoBox>();
            var infoSlide = Follows(Add<Image>(null, "InfoSlide").gameObject, Play.State.InfoSlideActive).AddComponent<JeoInfoSlide>();
            Set(infoSlide, "imageObject", infoSlide.GetComponent<Image>());
            Toggles(Follows(Go("InfoSlideButton"), Play.State.InfoScreenAvailable), Play.State.InfoSlideActive);
            Add<DebugFunctions>();

            // The ring-in test gets its own overlay object.
            Add<TestRingIn>().playSceneOverlay = Go("Test Overlay");
            // The score panel, opened by its button, fills its fields with the scores as it opens.
            var scoreFields = Follows(Go("ScoreFieldScript"), Play.State.EditScoresMenu).AddComponent<ScoreFieldScript>();
            Toggles(Go("EditScoresButton"), Play.State.EditScoresMenu);
            // Five team rows are made under the score panel, named EditTeam1 to EditTeam5.
            scoreFields.teamFields = Enumerable.Range(0, 5).Select(i => Wire(Add<EditPointsTeam>(scoreFields.gameObject, "EditTeam" + (i + 1)))).ToArray();
            // The results export shares the game's web methods.
            Add<JeoResultsExport>().webMethods = game.webMethods;
        }
    }
}
