/*
 * Tests for the Categories game: the board editor's import, save and reopen steps, and the played
 * show, from the team intros to the winner, including buzzers, online ring-ins and score edits.
 * Each test builds a scene through EngineTest helpers such as Load, Show, Add, Wire and Start,
 * then drives it with button calls, queued file-browser answers and simulated key presses. Run and
 * Engine.Frame advance frames until the scene reaches the state the asserts expect.
 * JeoGameData.Instance and PlayerPrefs are process-wide, so a test sets the prefs it depends on
 * before it loads a scene or saves a package.
 */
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
        /// <summary>
        /// Placeholder question file shipped in the streaming assets; PlaceHolderPDFSelected loads
        /// it, and the import test expects its name in the PdfName label.
        /// </summary>
        static string TemplatePdf { get { return Path.Combine(Application.streamingAssetsPath, "PDFs", "Categories Template.pdf"); } }

        /// <summary>
        /// Loads the categories editor scene and returns its backend manager; calling it a second
        /// time reloads the scene, and the editing test uses that to reopen a saved package.
        /// </summary>
        static JeoBackendManager Editor() { return Load<JeoBackendManager>(Utility.categoriesBackendSceneName); }

        [Fact]
        public void ImportBuildsThePreviewBoardFromTheBarcodes()
        {
            // The barcode string marks this file as a Feud question file, so the Categories
            // importer must reject it with the Feud message asserted below.
            string feud = Path.Combine(Dir, "feud.pdf");
            TestPdf.Write(feud, "3|1|4|100|80|60|40");
            string tooShort = Path.Combine(Dir, "short.pdf");
            // A Categories barcode on only two pages, which fails the page-count check that the
            // second error message reports.
            TestPdf.Write(tooShort, "1|1|0|$$Animals$$", "1|1|1");
            JeoBackendManager backend = Editor();

            // QueueAnswer supplies the path the next file dialog returns, so each import reads the
            // queued file without showing a dialog.
            SFB.StandaloneFileBrowser.QueueAnswer(feud);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Assert.Equal("Ooops... This is a Feud Question File and we were expecting one for Categories.<br>", ErrorLog.Instance.textMessage.text);
            SFB.StandaloneFileBrowser.QueueAnswer(tooShort);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Assert.StartsWith("Not enough pages in pdf file, 2 in current file, 58 pages required.", ErrorLog.Instance.textMessage.text);

            // After both rejections the bundled template is loaded, and the asserts that follow
            // check the board it builds.
            backend.mainImportButton.PlaceHolderPDFSelected();
            // Loading images runs over several frames, so the test waits on loadingImages, bounded
            // by 1000, before reading the board.
            Run(() => !backend.loadingImages, 1000);
            Assert.Equal(new[] { "Animals", "Space", "History", "Music", "Food" }, JeoGameData.Instance.categoryNames);
            Assert.Equal("Inventions", backend.finalCategory.text);
            // The first tile is linked to info page 58, and the asserts expect the info indicator
            // only on tiles that have such a link: tile [0,0] shows it and [1,0] does not.
            Assert.Equal(58, JeoGameData.Instance.Questions[0, 0].connectedInfoPage);
            Assert.True(backend.previewBoard.previewTiles[0, 0].infoIndicator.activeSelf);
            Assert.False(backend.previewBoard.previewTiles[1, 0].infoIndicator.activeSelf);
            Assert.Equal(56, backend.finalQuestion.thisQuestion.questionPage);
            Assert.NotNull(backend.finalQuestion.questionImage.sprite);
            // Done must be set on every preview tile once loading ends, so the import is not
            // complete until all tiles have received their images.
            Assert.All(backend.previewBoard.GetTiles(), t => Assert.True(t.Done));
            // The PdfName label is checked only after one more frame, which the test needs before
            // the file name is shown.
            Engine.Frame();
            Assert.Equal("Categories Template.pdf", Host.Program.Shown(GameObject.Find("PdfName")));
        }
    
        [Fact]
        public void EditedBoardIsSavedAndReopenedForEditing()
        {
            // Package path the editor saves to; SaveButton reads it from the FileName pref set on
            // the next line and must create this file.
            string package = Path.Combine(Dir, "Quiz-cat.gsp");
            PlayerPrefs.SetString("FileName", package);
            // The version pref is set before saving, as the Package helper also does.
            PlayerPrefs.SetString("currentversion", "1.0.00");
            JeoBackendManager backend = Editor();
            var orientation = Object.FindObjectOfType<BoardOrientationToggle>();
            backend.mainImportButton.PlaceHolderPDFSelected();
            Run(() => !backend.loadingImages, 1000);

            // Edits made through the editor's widgets: category 1 is renamed and the point value
            // of entry 2 becomes 350, and the reopened data must show both edits.
            backend.categories.categories[1].SetCategory("Planets");
            backend.columns.columns[2].SetColumn("350");
            // The asserts expect dropdown values 1 and 0 to leave 3 categories and 4 rows: row
            // group 4 and tile [3,0] are hidden now, and after reload currentColumns is 3 and
            // currentRows is 4.
            backend.categories.catDropDown.value = 1;
            backend.columns.columnDropDown.value = 0;
            Assert.False(backend.previewBoard.rowGroups[4].gameObject.activeSelf);
            Assert.False(backend.previewBoard.previewTiles[3, 0].gameObject.activeSelf);
            // A pointer event with no event system is enough to invoke the UI handlers directly.
            var click = new UnityEngine.EventSystems.PointerEventData(null);
            // Clicking a preview tile opens the wager panel on that question's slide; its sprite
            // is kept so the info-slide checks can compare against it.
            backend.previewBoard.previewTiles[0, 0].GetComponent<Button>().OnPointerClick(click);
            Image slide = backend.previewBoard.wagerPanel.slideImage;
            Sprite question = slide.sprite;
            var infoSlide = Object.FindObjectOfType<PreviewInfoSlide>();
            // Holding the info slide swaps in another sprite and releasing it restores the
            // question sprite, so the info page is shown only while the pointer is down.
            infoSlide.OnPointerDown(click);
            Assert.NotSame(question, slide.sprite);
            Assert.NotNull(slide.sprite);
            infoSlide.OnPointerUp(click);
            Assert.Same(question, slide.sprite);
            // Strict ring-in starts off. Turning the toggle on leaves strictRingIns false at that
            // point, yet after save and reload the toggle comes back on.
            var strict = Object.FindObjectOfType<JeoStrictRingInToggle>();
            Assert.False(strict.thisToggle.isOn);
            strict.thisToggle.isOn = true;
            Assert.False(JeoGameData.Instance.strictRingIns);
            // Tile [2,1] is made a wager question through the wager panel; its highlight appears
            // at once and must still be there after the package is reopened.
            JeoBackendPreviewButton tile = backend.previewBoard.previewTiles[2, 1];
            tile.GetComponent<Button>().OnPointerClick(click);
            Assert.True(backend.previewBoard.wagerPanel.gameObject.activeSelf);
            backend.previewBoard.wagerPanel.wagerToggle.isOn = true;
            Assert.True(tile.wagerHighlight.gameObject.activeSelf);
            // The final category name and the vertical orientation are also set through the editor
            // so that both go through save and reload.
            backend.ChangeFinalCategory("Robots");
            orientation.ChangeOrientation(true);
            backend.SaveButton();
            Assert.True(File.Exists(package));

            // With EditingInProgressGame set to 1, loading the editor again opens the saved
            // package rather than an empty board.
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            // The wait also requires a display texture on the first question, because the images
            // load after loadingImages first reads false.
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
            Assert.True(Object.FindObjectOfType<JeoStrictRingInToggle>().thisToggle.isOn);
            // The hidden fifth row group and the wager highlight on [2,1] show that the preview
            // board is rebuilt from the saved layout, not only from the data values.
            Assert.False(backend.previewBoard.rowGroups[4].gameObject.activeSelf);
            Assert.True(backend.previewBoard.previewTiles[2, 1].wagerHighlight.gameObject.activeSelf);
        }
    
        /// <summary>
        /// Tutorial package bundled with the game; Show and Package both start from it.
        /// </summary>
        static string Example { get { return Path.Combine(Application.streamingAssetsPath, "ExampleGames", "Categories Tutorial Game-cat.gsp"); } }

        // The Categories show around a copy of the given package.
        JeoGameManager Show(string package = null) { return Show<JeoGameManager>(Utility.categoriesPlaySceneName, package ?? Example, "Show-cat.gsp"); }

        [Fact]
        public void WholeShowRunsFromTheIntroToTheWinner()
        {
            JeoGameManager game = Show();
            // Three frames let the show scene finish starting before its teams and intro screens
            // are read.
            Engine.Frame(3);
            Assert.Equal(new[] { "Team 1", "Team 2", "Team 3" }, game.teams.Select(t => t.TeamName));
            var logo = ((JeoThemeSetter)PlayThemeSetter.Instance).teamLogoObject;
            // Each NextScreen call moves through the intro: the first shows Team 1's logo label
            // and the third shows Team 3's, so the fourth call reaches the board.
            game.NextScreen();
            Assert.Equal("Team 1", logo.teamLabel.text);
            game.NextScreen();
            game.NextScreen();
            Assert.Equal("Team 3", logo.teamLabel.text);
            game.NextScreen();
            // boardObject is private, so it is read by reflection to reach the category columns
            // and their buttons.
            var board = (JeoGameBoard)typeof(JeoGameManager).GetField("boardObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game);
            Assert.Equal("Animals", board.categories[0].categoryLabel.text);
            // The sprite names confirm which theme images were loaded for the background, the
            // category headers and the value tiles.
            Assert.Equal("00 background", Field<Image>(PlayThemeSetter.Instance, "backgroundObject").sprite.name);
            Assert.Equal("02 headerImage", board.categories[4].categoryBackgroundImage.sprite.name);
            Assert.Equal("05 valueImage", board.categories[0].boardButtons[0].buttonImage.sprite.name);
            Assert.Equal("300", board.categories[1].boardButtons[2].label.text);

            game.TeamSelectDropDown(1);
            Assert.Equal((int)JeoGameManager.Phase.pickQuestion, game.GamePhase);

            var click = new UnityEngine.EventSystems.PointerEventData(null);
            // Key 1 is pressed before any question is open. Key 3 is pressed while the question is
            // shown but before Manual opens ring-in, and every team's RingInState stays 0 after
            // it.
            Input.Press(KeyCode.Alpha1);
            Engine.Frame();
            board.categories[0].boardButtons[0].button.OnPointerClick(click);
            Assert.Equal("Animals", game.CurrentCategory);
            Assert.Equal(100, game.CurrentPoints);
            Engine.Frame();
            Assert.Equal("Animals - 100", GameObject.Find("QuestionInfo").GetComponent<TextMeshProUGUI>().text);
            Input.Press(KeyCode.Alpha3);
            Engine.Frame();
            Assert.Equal(new[] { 0, 0, 0 }, game.teams.Select(t => t.RingInState));
            // Manual opens ring-in; only then does key 2 ring in Team 2, whose state becomes 2
            // when the phase reaches answer.
            game.Manual();
            Assert.Equal((int)JeoGameManager.Phase.ringIn, game.GamePhase);
            Input.Press(KeyCode.Alpha2);
            Run(() => game.GamePhase == (int)JeoGameManager.Phase.answer);
            Assert.Equal(2, game.teams[1].RingInState);
            // A correct answer adds the tile's 100 points to the team that rang in, and the score
            // label shows the score first, then a bar, then the team name.
            game.CorrectAnswer();
            Assert.Equal(100, game.teams[1].Score);
            Assert.Equal("100 | Team 2", Host.Program.Shown(GameObject.Find("Team2")));
            Assert.True(Play.StateManager.ContainsState(Play.State.ShowAnswer));
            Engine.Frame();
            // While the answer state is shown, the info slide button brings up the linked info
            // page, whose image must then be set.
            GameObject.Find("InfoSlideButton").GetComponent<Button>().OnPointerClick(click);
            Engine.Frame();
            Assert.NotNull(GameObject.Find("InfoSlide").GetComponent<Image>().sprite);
            // Pass leaves the answer, marks the tile as used and returns control to picking the
            // next question.
            game.Pass();
            Assert.True(board.categories[0].boardButtons[0].used);
            Assert.Equal((int)JeoGameManager.Phase.pickQuestion, game.GamePhase);

            // The second tile is worth 200: Team 1 rings in with key 1, answers wrong and drops to
            // -200, and its state becomes 3 while the phase goes back to ringIn.
            board.categories[1].boardButtons[1].button.OnPointerClick(click);
            game.Manual();
            Input.Press(KeyCode.Alpha1);
            Run(() => game.GamePhase == (int)JeoGameManager.Phase.answer);
            game.WrongAnswer();
            Assert.Equal(-200, game.teams[0].Score);
            Assert.Equal(3, game.teams[0].RingInState);
            Assert.Equal((int)JeoGameManager.Phase.ringIn, game.GamePhase);
            // A team in state 3 stays locked out: pressing key 1 again changes nothing.
            Input.Press(KeyCode.Alpha1);
            Engine.Frame();
            Assert.Equal(3, game.teams[0].RingInState);
            Input.Press(KeyCode.Alpha3);
            Run(() => game.GamePhase == (int)JeoGameManager.Phase.answer);
            // CancelRingIn clears Team 3's ring-in back to 0 and reopens ring-in without scoring,
            // and two passes then end the question.
            game.CancelRingIn();
            Assert.Equal(0, game.teams[2].RingInState);
            Assert.Equal((int)JeoGameManager.Phase.ringIn, game.GamePhase);
            game.Pass();
            game.Pass();
            Assert.Equal((int)JeoGameManager.Phase.pickQuestion, game.GamePhase);

            // WagerField is private and is read by reflection; the same object serves the bonus
            // wager and each final wager below.
            var wager = (GameObject)typeof(JeoGameManager).GetField("WagerField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game);
            // This tile is a bonus question, so clicking it shows the wager field instead of
            // opening ring-in.
            board.categories[3].boardButtons[2].button.OnPointerClick(click);
            Assert.Equal((int)JeoGameManager.Phase.bonusQuestion, game.GamePhase);
            Assert.True(wager.activeSelf);
            // A 500 wager answered correctly takes Team 2 from 100 to 600.
            wager.GetComponent<InputField>().text = "500";
            wager.GetComponent<WagerEnter>().ConfirmWager();
            Assert.Equal((int)JeoGameManager.Phase.bonusAnswer, game.GamePhase);
            game.CorrectAnswer();
            Assert.Equal(600, game.teams[1].Score);

            // The debug skip jumps to the final round. One pass and the Return key bring the
            // finalCategory phase, and each further pass moves to the next final step.
            Object.FindObjectOfType<DebugFunctions>().SkipToFinal();
            game.Pass();
            Input.Press(KeyCode.Return);
            Engine.Frame();
            Assert.Equal((int)JeoGameManager.Phase.finalCategory, game.GamePhase);
            game.Pass();
            Assert.Equal((int)JeoGameManager.Phase.finalQuestion, game.GamePhase);
            game.Pass();
            // The wager phase arrives after a delay, so the wait is bounded by 600.
            Run(() => game.GamePhase == (int)JeoGameManager.Phase.wager, 600);
            var next = Field<GameObject>(game, "answerButton").GetComponent<AnswerButtonScript>();
            // Final wagers by answer order: the first answer is judged after a Pass, the later
            // ones after the answer button re-enables ring-in. Only the second is judged wrong.
            int[] wagers = { 0, 50, 300 };
            for (int i = 0; i < 3; i++)
            {
                if (i == 0) game.Pass(); else next.EnableRingInButton();
                Assert.Equal((int)JeoGameManager.Phase.finalAnswer, game.GamePhase);
                if (i == 1) game.WrongAnswer(); else game.CorrectAnswer();
                wager.GetComponent<InputField>().text = wagers[i].ToString();
                wager.GetComponent<WagerFieldScript>().ConfirmWager();
            }
            Assert.Equal((int)JeoGameManager.Phase.gameOver, game.GamePhase);
            // Traced scores: Team 1 -200 + 0 = -200, Team 3 0 - 50 = -50, Team 2 600 + 300 = 900.
            // The expected list is in ascending score order, not the original team order.
            Assert.Equal(new[] { "Team 1:-200", "Team 3:-50", "Team 2:900" }, game.teams.Select(t => t.TeamName + ":" + t.Score));
            game.ShowCongrats();
            // gameOverPanel is private; after ShowCongrats its label must name Team 2, the highest
            // scorer.
            var gameOver = (GameOverPanelScript)typeof(JeoGameManager).GetField("gameOverPanel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game);
            Assert.Equal("Team 2", gameOver.label.text);
        }
    
        // The example package changed and saved as another package.
        string Package(System.Action<JeoGameData> change)
        {
            // ResetPrefs is added only to supply the component that Load takes alongside the
            // package path.
            var mono = Add<ResetPrefs>();
            // A fresh JeoGameData replaces the shared instance so that no earlier test's data
            // reaches the package being saved.
            GeneralGameData.Instance = new JeoGameData();
            GeneralGameData.Instance.Load(Example, mono);
            change(JeoGameData.Instance);
            string package = Path.Combine(Dir, "Changed-cat.gsp");
            // The version and FileName prefs must be set before Save, because the returned path is
            // the one stored in FileName and callers then open it.
            PlayerPrefs.SetString("currentversion", "1.0.00");
            PlayerPrefs.SetString("FileName", package);
            JeoGameData.Instance.Save();
            return package;
        }


        [Fact]
        public void PlayersRingInAndTheHostTestsBuzzersEditsScoresSkipsAndExports()
        {
            // Team ring-in is turned off so that players buzz individually. Two player keys are
            // set for the first team and one for the second, and the asserts check them by the
            // names they bring up.
            string package = Package(data =>
            {
                data.teamRingInActive = false;
                data.playerBuzzers[0, 0] = "?";
                data.playerBuzzers[0, 1] = "q";
                data.playerBuzzers[1, 0] = "p";
            });
            JeoGameManager game = Show(package);
            var test = Object.FindObjectOfType<TestRingIn>();
            var export = Object.FindObjectOfType<JeoResultsExport>();
            Engine.Frame(3);
            // Each of the twelve players has a distinct ID, so no two share a buzzer record.
            Assert.Equal(12, game.players.Select(p => p.playerID).Distinct().Count());
            var scores = Field<PlayAreaScoreScript[]>(game, "playAreaScores");

            // In buzzer test mode the P key sets testRing on its player and shows Player 5 in the
            // second team's score area, with no question in play.
            test.StartTest();
            Input.Press(KeyCode.P);
            Engine.Frame();
            Assert.Equal("Player 5", scores[1].teamName.GetComponent<TextMeshProUGUI>().text);
            Assert.True(game.players.Single(p => p.ringInChar == "p").testRing);
            test.EndTest();

            // Four NextScreen calls pass the intro and reach the board. SkipToQuestion then opens
            // question 0, which must still be available.
            game.NextScreen(); game.NextScreen(); game.NextScreen(); game.NextScreen();
            game.TeamSelectDropDown(1);
            Assert.True(game.CheckQuestionAvailable(0));
            game.SkipToQuestion(0);
            Assert.Equal("Animals", game.CurrentCategory);
            // Q pressed before Manual leaves the first team's state at 0; after Manual the same
            // key rings in Player 2 and shows that name in the first score area.
            Input.Press(KeyCode.Q);
            Engine.Frame();
            Assert.Equal(0, game.teams[0].RingInState);
            game.Manual();
            Input.Press(KeyCode.Q);
            Run(() => game.GamePhase == (int)JeoGameManager.Phase.answer);
            Assert.Equal("Player 2", scores[0].teamName.GetComponent<TextMeshProUGUI>().text);
            game.CorrectAnswer();
            // Two passes finish question 0, so it is no longer available and GetNextQuestion
            // returns the next entry, Questions[1,0].
            game.Pass(); game.Pass();
            Assert.False(game.CheckQuestionAvailable(0));
            Assert.Same(JeoGameData.Instance.Questions[1, 0], game.GetNextQuestion());

            // The score editor lists the current scores as text: Team 1 has 100 from the ring-in
            // above.
            Click("EditScoresButton");
            var scoreFields = Object.FindObjectOfType<ScoreFieldScript>();
            Assert.Equal("100", scoreFields.teamFields[0].scoreField.text);
            // Team 3 gets 75 added to its 0. Team 2's field is cleared, and the CSV below shows
            // Team 2 with 0 after confirming.
            scoreFields.teamFields[2].AddPointsToField(75);
            scoreFields.teamFields[1].scoreField.text = "";
            // Confirming applies the fields to the teams and closes the editor, so
            // ScoreFieldScript is no longer found on the next frame.
            scoreFields.ConfirmEditPoints();
            Engine.Frame();
            Assert.Null(GameObject.Find("ScoreFieldScript"));
            Assert.Equal(75, game.teams[2].Score);
            Assert.Equal("75", scores[2].teamScore.GetComponent<TextMeshProUGUI>().text);

            string csv = Path.Combine(Dir, "results.csv");
            // The queued path is where the export button writes the CSV.
            SFB.StandaloneFileBrowser.QueueAnswer(csv);
            export.ButtonClick();
            string[] lines = File.ReadAllLines(csv);
            // The first three lines come before the table; its header has one column per team and
            // each row ends with a comma.
            Assert.Equal("Ques #,Team 1,Team 2,Team 3,", lines[3]);
            Assert.Equal("1,Right,,,", lines[4]);
            // The last non-empty line holds the scores after the edit: 100, 0 and 75.
            Assert.Equal("Scores,100,0,75,", lines.Last(l => l != ""));
            // AutoExport needs no dialog; it writes the results under the games folder in
            // GSPResults, named after the show package with an OFFLINE suffix.
            export.AutoExport();
            Assert.True(File.Exists(Path.Combine(Utility.GSPGamesFolder(), "GSPResults", "Show-cat-OFFLINE.csv")));
        }
    
        [Fact]
        public void OnlineShowRingsInThePlayerWhoBuzzes()
        {
            JeoGameManager game = Show();
            Engine.Frame(3);
            // OpenRoom opens an online room for three teams and returns its access code; the
            // room's teams must match the show's teams in sort order.
            string code = OpenRoom(game, 3);
            Assert.Equal(new[] { "Team 1", "Team 2", "Team 3" }, game.gameRoom.teams.OrderBy(t => t.sort).Select(t => t.name));

            // Join adds a player to a named team on the quiz server and returns that player's ID;
            // the show must list both before StartGameOnline links each player to a team.
            int ann = Join(code, "Ann", "Team 2"), bob = Join(code, "Bob", "Team 1");
            Run(() => game.players.Count == 2);
            game.StartGameOnline();
            Assert.Same(game.teams[1], game.players.Single(p => p.playerID == ann).team);
            Assert.False(string.IsNullOrEmpty(game.gameRoom.started_at));
            Engine.Frame(2);

            game.NextScreen(); game.NextScreen(); game.NextScreen(); game.NextScreen();
            game.TeamSelectDropDown(1);
            var board = Field<JeoGameBoard>(game, "boardObject");
            board.categories[0].boardButtons[1].button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            game.Manual();
            Engine.Frame(2);
            // Opening ring-in with Manual marks the question open on the room's game data, which
            // lets buzzes count.
            Assert.True(game.gameRoom.game_data.question_open);
            int carl = Join(code, "Carl", "Team 3");
            // Carl joins after the question opened and his buzz is posted first, yet the asserts
            // expect Ann to be rung in, with her name shown for Team 2.
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + carl + ",\"question_no\":0,\"choice\":\"buzz\"}}");
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + ann + ",\"question_no\":0,\"choice\":\"buzz\"}}");
            Run(() => game.GamePhase == (int)JeoGameManager.Phase.answer);
            Assert.Equal(2, game.teams[1].RingInState);
            Assert.Equal("Ann", Field<PlayAreaScoreScript[]>(game, "playAreaScores")[1].teamName.GetComponent<TextMeshProUGUI>().text);

            // Bob buzzed late; after Ann's wrong answer the ring-in opens again with no one rung in until he buzzes again.
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + bob + ",\"question_no\":0,\"choice\":\"buzz\"}}");
            Engine.Frame(2);
            game.WrongAnswer();
            // Twenty frames pass after the wrong answer. Bob's earlier buzz has not rung in Team 1
            // by then; his new buzz does.
            Engine.Frame(20);
            Assert.Equal((int)JeoGameManager.Phase.ringIn, game.GamePhase);
            Assert.Equal(0, game.teams[0].RingInState);
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + bob + ",\"question_no\":0,\"choice\":\"buzz\"}}");
            Run(() => game.GamePhase == (int)JeoGameManager.Phase.answer);
            Assert.Equal(2, game.teams[0].RingInState);

            Engine.Frame(2);
            // ShowCongrats ends the online game: the server's room record must then have a
            // non-empty ended_at.
            game.ShowCongrats();
            Engine.Frame(2);
            Assert.False(string.IsNullOrEmpty((string)QuizServerHost.Store.Rooms.Single(r => (string)r["access_code"] == code)["ended_at"]));
        }
    
        [Fact]
        public void AnotherBoardIsLoadedWithTheTeamsAndScores()
        {
            // The second package differs from the example only in its first category name, so
            // Birds shows that the new board's data was loaded.
            string second = Package(data => data.categoryNames[0] = "Birds");
            File.Move(second, Path.Combine(Dir, "Second-cat.gsp"));
            second = Path.Combine(Dir, "Second-cat.gsp");
            JeoGameManager game = Show();
            Engine.Frame(3);
            // The third team's object and its edited 400 score are kept, and the reloaded manager
            // must reuse that same TeamClass instance.
            game.teams[2].Score = 400;
            TeamClass third = game.teams[2];

            SFB.StandaloneFileBrowser.QueueAnswer(second);
            // LoadNewBoard reads the queued path and replaces the manager, so a different
            // JeoGameManager is found afterwards.
            game.LoadNewBoard();
            Engine.Frame(3);
            var next = Object.FindObjectOfType<JeoGameManager>();
            Assert.NotSame(game, next);
            Assert.Same(third, next.teams[2]);
            Assert.Equal(400, next.teams[2].Score);
            Assert.Equal("Birds", JeoGameData.Instance.categoryNames[0]);
            Assert.Equal("400", Field<PlayAreaScoreScript[]>(next, "playAreaScores")[2].teamScore.GetComponent<TextMeshProUGUI>().text);

            // A board of another game type is refused, and the running show keeps its pages.
            SFB.StandaloneFileBrowser.QueueAnswer(Path.Combine(Application.streamingAssetsPath, "ExampleGames", "Feud Tutorial Game-cf.gsp"));
            // A Feud package is refused: the same manager stays in place, and the final round of
            // the loaded board still works with its pages.
            next.LoadNewBoard();
            Engine.Frame(2);
            Assert.Same(next, Object.FindObjectOfType<JeoGameManager>());
            next.SkipToFinal();
            // Three passes from SkipToFinal reach the finalQuestion phase, and the final card must
            // have its image from the loaded PDF.
            next.Pass(); next.Pass(); next.Pass();
            Assert.Equal((int)JeoGameManager.Phase.finalQuestion, next.GamePhase);
            Assert.NotNull(Field<FinalCardScript>(next, "FinalCard").finalImage.sprite);
        }
    
        [Fact]
        public void EditorShowsTheChosenThemesThumbnail()
        {
            Editor();
            var review = Object.FindObjectOfType<BackendReviewPanels>();
            // SetActiveButton marks the chosen panel's button as not interactable and leaves the
            // other one clickable, and clicking button 0 switches to the theme panel.
            review.SetActiveButton(1);
            Assert.True(review.buttons[0].interactable && !review.buttons[1].interactable);
            review.buttons[0].OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Engine.Frame();
            var theme = Object.FindObjectOfType<JeoThemeBackend>();
            // thumbnailDisplay is private; its sprite must be the chosen theme's thumbnail, and a
            // new editor starts with a horizontal board.
            Assert.Equal("01 Thumbnail", Field<Image>(theme, "thumbnailDisplay").sprite.name);
            Assert.False(JeoGameData.Instance.verticalBoard);
        }
    
        [Fact]
        public void SetupWizardAndTeamSetupStoreTheirChoices()
        {
            // Both scripts are built without a scene, so every field they touch is created with
            // Many and Wire before Start runs them.
            JeoGameData.Instance = new JeoGameData();
            var wizard = Wire(Add<WizardSetupScript>());
            var teams = Wire(Add<TeamSetupScript>());
            wizard.teamSetupScript = teams;
            wizard.nameTeamPanels = Many<Transform>(5).Select(t => t.gameObject).ToArray();
            wizard.allPanels = new[] { wizard.setupTimersPanel };
            teams.teamNames = Many<InputField>(5); teams.teamBuzzerFields = Many<InputField>(5);
            teams.playerNameFields = Many<InputField>(4); teams.playerBuzzerFields = Many<InputField>(4);
            teams.teamColorButtons = Many<Button>(5); teams.teamIconButtons = Many<Button>(5);
            teams.teamRingInNames = Many<TextMeshProUGUI>(5); teams.teamBuzzerLabel = Many<TextMeshProUGUI>(5);
            teams.teamPanels = Many<Transform>(5).Select(t => t.gameObject).ToArray();
            teams.teamRingInPanels = Many<Transform>(5).Select(t => t.gameObject).ToArray();
            teams.playerTeamPanels = Many<Transform>(5).Select(t => t.gameObject).ToArray();
            teams.ringInTeamArrows = Many<Transform>(5).Select(t => t.gameObject).ToArray();
            Start();

            wizard.fileNameInputField.text = "Trivia";
            wizard.NameGame();
            wizard.cat1InputField.text = "Rivers";
            wizard.NameCategories();
            // Three categories hide the fourth category name field; four teams show the fourth
            // team field and hide the fifth.
            wizard.SetNumberOfCategories(3);
            wizard.SetNumberOfTeams(4);
            Assert.Equal("Trivia", wizard.nameOfGame);
            Assert.Equal("Rivers", wizard.categoryName1);
            Assert.False(wizard.categoryNameField4.activeSelf);
            Assert.True(wizard.teamNameField4GameObject.activeSelf);
            Assert.False(wizard.teamNameField5GameObject.activeSelf);
            // All five timers get the same value, so the final timer reads back 15.
            foreach (var field in new[] { wizard.timerFieldRead, wizard.timerFieldRing, wizard.timerFieldAnswer, wizard.timerFieldWager, wizard.timerFieldFinal }) field.text = "15";
            wizard.SetTimerValues();
            Assert.Equal(15, wizard.timerFinal);
            wizard.SetNumberOfQuestions(3);
            wizard.q1PointsInputField.text = "100"; wizard.q2PointsInputField.text = "200"; wizard.q3PointsInputField.text = "300";
            wizard.SetPointValues();
            Assert.Equal(300, wizard.question3PointValue);
            // Jumping to the last step shows the final panel and fills the progress bar
            // completely.
            wizard.JumpToFinalStep();
            Assert.True(wizard.finalPanel.activeSelf);
            Assert.Equal(1, wizard.progressBar.GetComponent<Image>().fillAmount);

            // The team count arrives as a dropdown index: index 2 stores 3 teams and shows panels
            // 0 through 2 only.
            teams.ChangeNumberOfTeams(2);
            Assert.Equal(3, JeoGameData.Instance.numberOfTeams);
            Assert.True(teams.teamPanels[2].activeSelf);
            Assert.False(teams.teamPanels[3].activeSelf);
            teams.ChangeLocalActiveTeam(1);
            teams.ChangeTeamName("Otters");
            teams.SelectTeamColor(Color.green);
            teams.ChangeTeamColor();
            Assert.Equal("Otters", JeoGameData.Instance.teamNames[1]);
            Assert.Equal(Color.green, teams.teamColorButtons[1].image.color);
            // ChangeTeamBuzz with 1 leaves team 1's stored key at 2 and shows a question mark in
            // its field; 7 is then stored and shows the ring-in arrow.
            teams.ChangeActiveTeam(1);
            teams.ChangeTeamBuzz("1");
            Assert.Equal("2", JeoGameData.Instance.teamBuzzers[1]);
            Assert.Equal("?", teams.teamBuzzerFields[1].text);
            teams.ChangeTeamBuzz("7");
            Assert.Equal("7", JeoGameData.Instance.teamBuzzers[1]);
            Assert.True(teams.ringInTeamArrows[1].activeSelf);
            // Moving to the next team-member step shows the third name panel.
            wizard.NameTeamMembersNext();
            Assert.True(wizard.nameTeamPanels[2].activeSelf);
        }
    
        [Fact]
        public void OlderBoardPicksATileRingsInAndJudges()
        {
            // GameplayManager is set up by hand: the example package is loaded, and each object it
            // needs is created and tagged.
            GeneralGameData.Instance = new JeoGameData();
            GeneralGameData.Instance.Load(Example, Add<ResetPrefs>());
            Add<UnityEngine.EventSystems.EventSystem>();
            AudioManagerScript audio = Host.Scenes.Audio();
            audio.tag = "AudioManager";
            // Each tag gets its own object with an Image, a text component and the tag set.
            foreach (string tag in new[] { "AnswerPreview", "YesButton", "NoButton", "ManualButton", "CameraPreviewInGame", "PreviewCamera", "NextButton" })
            {
                GameObject go = Go(tag);
                go.AddComponent<Image>();
                go.AddComponent<TextMeshProUGUI>();
                go.tag = tag;
            }
            var timer = Add<Categories.Timer>();
            timer.tag = "Timer";
            timer.timerReadOut = Add<TextMeshProUGUI>(Go("Readout", timer.gameObject));
            Wire(timer);
            GameObject tile = Go("Tile");
            tile.AddComponent<MeshRenderer>();
            Add<SpriteRenderer>(tile);
            // One board tile worth 200 that points at page 1 is the only entry in BoardButtons, so
            // it is the only question the manager can pick.
            var button = tile.AddComponent<BoardButtonScript>();
            button.Score = 200;
            button.PageIndex = 1;
            var manager = Add<GameplayManager>();
            manager.playSound = audio;
            var theme = Add<JeoThemeSetter>();
            theme.themeFolderNames = new[] { "Classic" };
            Set(manager, "themeSetter", Wire(theme));
            Wire(manager);
            manager.overlays = Many<OverlayColorChangerScript>(5).Select(o => Wire(o)).ToArray();
            manager.TeamScoreLabels = Many<TextMeshProUGUI>(5).Select(l => Wire(l.gameObject.AddComponent<ScoreBoardChangeLabel>())).ToArray();
            manager.ScoreGlows = Many<ScoreGlowScript>(5);
            Start();
            manager.Initialize();
            manager.PdfDocument = GeneralGameData.Instance.ThisPDF;
            JeoGameData.Instance.BoardButtons = new[] { tile };
            // Each score glow is assigned its team index, 0 to 4.
            for (int i = 0; i < 5; i++) manager.ScoreGlows[i].Assign(i);

            // Phases are plain numbers here: choosing a starting team gives 1 and selecting the
            // tile gives 2, with the tile's 200 points.
            manager.ChooseStartingTeam(0);
            Assert.Equal(1, manager.GamePhase);
            button.SelectPiece();
            Assert.Equal(200, manager.CurrentPoints);
            Assert.Equal(2, manager.GamePhase);
            manager.AdvancePhase(3);
            // Ringing in team 1 first gives the ringInButWaiting state; RingInTeamAfterWait then
            // makes it the answering team, and the phase becomes 4.
            manager.RingInTeam(1);
            Assert.Equal((int)TeamRingInStates.ringInButWaiting, manager.TeamRingIn[1]);
            manager.RingInTeamAfterWait(1);
            Assert.Equal(4, manager.GamePhase);
            // A correct answer adds the 200 points to team 1, updates its label text and marks its
            // state as answered.
            manager.CorrectAnswer();
            Assert.Equal(200, manager.Teams[1].Score);
            Assert.Equal("200", manager.TeamScoreLabels[1].GetComponent<TextMeshProUGUI>().text);
            Assert.Equal((int)TeamRingInStates.answered, manager.TeamRingIn[1]);
        }
    }
}
