/*
 * Drives the AllPlay editor and show scenes through the test engine and asserts on the state they
 * leave behind. The editor tests import PDFs chosen through a queued file-dialog answer, wait
 * until image loading ends, and then read the imported sequences from AllPlayGameData.Instance.
 * The show tests load the tutorial package, or one just saved by the editor, and step through
 * states with Engine.Frame, key presses and direct calls. After each step they check
 * Play.StateManager, and they reach private panels through Field. The online test talks to
 * QuizServerHost, and the scoring test builds a PlayerClass with no scene at all.
 */
using System.IO;
using System.Linq;
using AllPlay;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // AllPlay: the editor and the shows.
    public class AllPlayTests : EngineTest
    {
        /// <summary>
        /// The four-page template PDF whose import the first test checks page by page.
        /// </summary>
        static string TemplatePdf { get { return Path.Combine(Application.streamingAssetsPath, "PDFs", "AllPlay Template.pdf"); } }

        /// <summary>
        /// Loads the backend scene anew on every call, so a fresh manager is returned; earlier
        /// references point at the scene that was replaced.
        /// </summary>
        static AllPlayBackendManager Editor() { return Load<AllPlayBackendManager>(Utility.allPlayBackendSceneName); }

        [Fact]
        public void ImportGroupsPagesIntoSequencesAndTheOptionsAreSaved()
        {
            // PlayerPrefs name the package the editor saves to and reopens; the later reload with
            // EditingInProgressGame reads back from this path.
            string package = Path.Combine(Dir, "Quiz-ap.gsp");
            PlayerPrefs.SetString("FileName", package);
            PlayerPrefs.SetString("currentversion", "1.0.00");
            AllPlayBackendManager backend = Editor();
            // The queued path answers the file dialog that SelectPathAndInitializeBoard opens, so
            // no user choice is needed.
            SFB.StandaloneFileBrowser.QueueAnswer(TemplatePdf);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            Assert.Equal("AllPlay Template.pdf", Host.Program.Shown(GameObject.Find("PdfName")));
            var questions = AllPlayGameData.Instance.Questions;
            // The four template pages group into three sequences of 1, 2 and 1 pages; only the
            // Question sequence has answers, three of them.
            Assert.Equal(new[] { AllPlaySequenceType.Info, AllPlaySequenceType.Question, AllPlaySequenceType.Survey }, questions.Select(q => q.SequenceType));
            Assert.Equal(new[] { 1, 2, 1 }, questions.Select(q => q.SequencePages.Count));
            Assert.Equal(3, questions[1].AnswerCount);
            Assert.Equal(1, questions[1].CorrectAnswer);
            // One preview tile per sequence is filled, and the fourth tile is deactivated because
            // there is no fourth sequence.
            Assert.All(backend.allPlayBoardSquaresPreviews.Take(3), t => Assert.True(t.Done));
            Assert.False(backend.allPlayBoardSquaresPreviews[3].gameObject.activeSelf);

            var replace = (AllPlayBackendReplacePanel)backend.updateQuestionPanel;
            backend.allPlayBoardSquaresPreviews[2].ActivePreviewPanel();
            // Moving the third sequence to slot 0 shifts the other two down: the order 0,1,2
            // becomes 1,2,0.
            replace.questionDropDown.value = 0;
            replace.FinishEdit();
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.CurrentSequenceOrderInGame));
            backend.allPlayBoardSquaresPreviews[0].ActivePreviewPanel();
            // With this toggle on, the first sequence is saved as unused, and after the reload its
            // tile is hidden.
            replace.questionActiveToggle.isOn = true;
            replace.FinishEdit();
            // Each option is passed index 1; after the reload this index gives scoreboard and
            // login option 1, while team choice and the numeric timer are off.
            backend.SetQuestionBuildOption((int)AllPlayBuildOption.Together);
            backend.SetAnimationType(1);
            backend.SetTeamMode(1);
            backend.SetLoginMode(1);
            backend.SetNumericTimer(1);
            backend.SaveButton();

            // With the flag at 1, the editor reopens the package saved above instead of starting
            // empty, so the reordering and options can be checked after a round trip.
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            Run(() => !backend.loadingImages, 1000);
            var data = AllPlayGameData.Instance;
            Assert.Equal(new[] { 1, 2, 0 }, data.Questions.Select(q => q.CurrentSequenceOrderInGame));
            Assert.False(data.Questions[0].IsUsed);
            Assert.True(backend.allPlayBoardSquaresPreviews[0].Hidden);
            Assert.Equal(AllPlayBuildOption.Together, data.questionBuildOption);
            Assert.Equal((AllPlayScoreBoard)1, data.scoreBoardOption);
            Assert.False(data.teamChoice);
            Assert.Equal((KeypadLogin)1, data.loginType);
            Assert.False(data.numericTimer);

            // With the flag back at 0, the editor starts without the saved game, so the next
            // import fills an empty board.
            PlayerPrefs.SetInt("EditingInProgressGame", 0);
            backend = Editor();
            string many = Path.Combine(Dir, "many.pdf");
            // Writes 51 page strings, numbered 52 down to 1 with 30 left out, in reverse order;
            // this checks ordering and a gap in the numbering.
            TestPdf.Write(many, Enumerable.Range(1, 52).Reverse().Where(n => n != 30).Select(n => "2|" + n + "|1|0|0").ToArray());
            SFB.StandaloneFileBrowser.QueueAnswer(many);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 3000);
            questions = AllPlayGameData.Instance.Questions;
            // The 51 sequences play in order 0 to 50 even though the pages came in reverse.
            Assert.Equal(Enumerable.Range(0, 51), questions.Select(q => q.CurrentSequenceOrderInGame));
            // No page carries 30, so sequence number 30 at index 29 can only come from renumbering
            // after the gap.
            Assert.Equal(30, questions[29].SequencePages[0].sequenceNumber);
            Assert.All(backend.allPlayBoardSquaresPreviews, t => Assert.True(t.Done));
            // Log collects engine output; an exception logged during any of the imports fails the
            // test.
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        }

        static string Example { get { return Path.Combine(Application.streamingAssetsPath, "ExampleGames", "AllPlay Tutorial Game-ap.gsp"); } }

        /// <summary>
        /// The show runs under the name Show-ap.gsp, which is the name the offline results file at
        /// the end of the offline show test is built from.
        /// </summary>
        AllPlayGameManager Show(string package = null) { return Show<AllPlayGameManager>(Utility.allPlaySceneName, package ?? Example, "Show-ap.gsp"); }

        [Fact]
        public void OfflineShowWithSimulatedPlayers()
        {
            AllPlayGameManager game = Show();
            Engine.Frame(3);
            // Return moves the show on from its opening screen before the players are simulated.
            Input.Press(KeyCode.Return);
            Engine.Frame();
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
            game.RandomlyGeneratePlayersOffline(GameObject.Find("SimulatePlayers"));
            // The SimulatePlayers button object yields ten offline players.
            Assert.Equal(10, game.players.Count);
            game.AdvanceState();
            Engine.Frame(3);
            Assert.Equal(AllPlaySequenceType.Info, game.activeQuestion.SequenceType);
            // The tutorial game runs Info, then Question, then Survey, so the next step reaches
            // the quiz question, shown as 2 of 3.
            game.NextQuestion();
            Engine.Frame(3);
            Assert.Equal(AllPlaySequenceType.Question, game.activeQuestion.SequenceType);
            var info = Object.FindObjectOfType<AllPlayQuestionInfoPanel>();
            Assert.Equal("Quiz", Field<TMPro.TextMeshProUGUI>(info, "_typeField").text);
            Assert.Equal("2 of 3", Field<TMPro.TextMeshProUGUI>(info, "_questionField").text);
            // One response counter is shown per answer plus one more; with three answers, four are
            // active.
            Assert.Equal(game.activeQuestion.AnswerCount + 1, Field<ResponseCounts[]>(game, "_responeCounters").Count(c => c.gameObject.activeSelf));
            game.ToggleVoting();
            Assert.True(Play.StateManager.ContainsState(Play.State.Answer));
            // Voting is only opened here; the Answer state ends without another call, after every
            // simulated player has answered.
            Run(() => !Play.StateManager.ContainsState(Play.State.Answer), 400);
            Assert.All(game.players, p => Assert.False(string.IsNullOrEmpty(p.GetCurrentAnswer())));
            int correct = game.GetRawCorrect();
            // Between 6 and 10 of the ten simulated answers are expected to be right.
            Assert.InRange(correct, 6, 10);
            Input.Press(KeyCode.Return);
            Engine.Frame(3);
            Assert.True(Play.StateManager.ContainsState(Play.State.LockIn));
            float[] percents = game.teams.Select(t => t.thisQuestionPercent).ToArray();
            // The average of the teams' percentages must equal the share of correct players; for
            // example, 7 correct of 10 gives 0.7.
            Assert.Equal((float)correct / game.players.Count, percents.Average(), 3);

            game.ChangeMultiplier(1);
            DynamicScoreboard.Instance.ChangeMultiplier(1);
            Click("ScoreboardButton");
            // Before points are banked, the first scoreboard row still reads 0 points and 0%.
            Assert.StartsWith("0 | Team 1 | 0%", Host.Program.Shown(GameObject.Find("Scoreboard")));
            DynamicScoreboard.Instance.ShowResults();
            Run(() => GameObject.Find("NextButton") != null);
            Input.Press(KeyCode.Return);
            Engine.Frame();
            // Return on the results screen enters Next without Wait.
            Assert.True(Play.StateManager.ContainsState(Play.State.Next) && !Play.StateManager.ContainsState(Play.State.Wait));
            Run(() => Play.StateManager.ContainsState(Play.State.ScoreBoardResultsShown));
            DynamicScoreboard.Instance.BankPoints();
            Run(() => DynamicScoreboard.Instance.scoreboardResolved);
            // With multiplier 1, each team banks its percentage times 200, cut to an int; for
            // example, 0.75 becomes 150.
            Assert.Equal(percents.Select(p => (int)(p * 200)), game.teams.Select(t => t.Score));
            Assert.True(Play.StateManager.ContainsState(Play.State.PostScore));
            Click("ScoreboardButton");
            // The same button toggles, so a second click removes the scoreboard.
            Assert.Null(GameObject.Find("Scoreboard"));
            Object.FindObjectOfType<PreviewWindow>().TogglePreviewWindow();
            Assert.True(Play.StateManager.ContainsState(Play.State.PreviewWindow));
            Object.FindObjectOfType<PreviewWindow>().TogglePreviewWindow();

            game.LeaderboardButton();
            Engine.Frame();
            var teamCards = Field<TeamScoreCard[]>(Field<TeamLeaderboard>(game, "_teamLeaderboard"), "_scoreCards");
            // Team cards show every team's score in descending order; player cards show only the
            // top four player scores.
            Assert.Equal(game.teams.Select(t => t.Score).OrderByDescending(s => s), teamCards.Where(c => c.gameObject.activeInHierarchy).Select(c => c.team.Score));
            var cards = Field<PlayerScoreCard[]>(Field<PlayerLeaderboard>(game, "_playerLeaderboard"), "_scoreCards");
            Assert.Equal(game.players.Select(p => p.playerScore).OrderByDescending(s => s).Take(4), cards.Where(c => c.gameObject.activeInHierarchy).Select(c => c.player.playerScore));
            game.LeaderboardButton();

            game.NextQuestion();
            Engine.Frame(3);
            Assert.Equal(AllPlaySequenceType.Survey, game.activeQuestion.SequenceType);
            game.ToggleVoting();
            Engine.Frame(3);
            // Toggling voting twice opens and closes the survey, which leads to PostSurvey.
            game.ToggleVoting();
            Assert.True(Play.StateManager.ContainsState(Play.State.PostSurvey));
            game.ShowPollResponse();
            Engine.Frame();
            // The counters sum to the player count, so every simulated player answered the survey.
            Assert.Equal(game.players.Count, Field<ResponseCounts[]>(game, "_responeCounters").Sum(c => c.count));
            Assert.True(Play.StateManager.ContainsState(Play.State.PrePostGame));
            game.EndGame();
            // The offline results file is named after the show package with -OFFLINE added, and it
            // must list every player by display name.
            string csv = File.ReadAllText(Path.Combine(Utility.GSPGamesFolder(), "GSPResults", "Show-ap-OFFLINE.csv"));
            Assert.All(game.players, p => Assert.Contains(p.GetDisplayName(), csv));
            Assert.True(Play.StateManager.ContainsState(Play.State.PostGame));
        }

        [Fact]
        public void RaffleDrawsAWinnerFromThePool()
        {
            AllPlayGameManager game = Show();
            Engine.Frame(3);
            game.RandomlyGeneratePlayersOffline(GameObject.Find("SimulatePlayers"));
            var raffle = Field<RafflePanel>(game, "_rafflePanel");
            // The first RaffleButton opens the raffle; choosing players rather than teams starts
            // the random draw.
            game.RaffleButton();
            Assert.True(Play.StateManager.ContainsState(Play.State.Raffle));
            game.SetRafflePlayers(false);
            Assert.True(Play.StateManager.ContainsState(Play.State.RaffleRandom));
            // One frame after the draw starts, the name label already shows a name.
            Engine.Frame();
            Assert.False(string.IsNullOrEmpty(raffle.nameLabel.text));
            // The second press stops the draw on a winner from the player list, and the label
            // shows that winner.
            game.RaffleButton();
            Assert.Contains(raffle.winner, game.players);
            Assert.Equal(raffle.winner.GetDisplayName(), raffle.nameLabel.text);
            Assert.True(Play.StateManager.ContainsState(Play.State.RaffleOver));

            game.SetRafflePlayers(true);
            Assert.True(Play.StateManager.ContainsState(Play.State.RaffleOver));
            // Group 2 selects teams[1], so the next draw must pick a member of that team.
            game.SetTeamRaffleGroup(2);
            game.RaffleButton();
            Assert.Same(game.teams[1], raffle.winner.team);
            // Pressing again after a finished draw closes the raffle.
            game.RaffleButton();
            Assert.False(Play.StateManager.ContainsState(Play.State.Raffle));
        }

        [Fact]
        public void HostTableListsSortsAndEditsTeams()
        {
            AllPlayGameManager game = Show();
            Engine.Frame(3);
            game.RandomlyGeneratePlayersOffline(GameObject.Find("SimulatePlayers"));
            var table = Field<ScoreBoardPanel>(game, "_playerScoreBoard");
            // The table's count label shows the ten simulated players.
            Assert.Equal("10", Field<TextMeshProUGUI>(table, "playerCountLabel").text);
            table.ChangeSortMode((int)ScoreBoardPanel.ScoreboardSortOptions.Name);
            var rows = Field<System.Collections.Generic.List<PlayerScoreCard>>(table, "playerScoreboards");
            var names = rows.OrderBy(r => r.transform.GetSiblingIndex()).Select(r => r.player.GetDisplayName()).ToList();
            // Sorting by name orders rows by sibling index under ordinal string order, not culture
            // order.
            Assert.Equal(names.OrderBy(n => n, System.StringComparer.Ordinal), names);
            table.ChangeSortMode((int)ScoreBoardPanel.ScoreboardSortOptions.Team);
            // Sorting by team puts team 0 first; the first four rows are two players each from
            // teams 0 and 1.
            Assert.Equal(new[] { 0, 0, 1, 1 }, rows.OrderBy(r => r.transform.GetSiblingIndex()).Take(4).Select(r => r.player.playerTeam));

            var cards = Field<System.Collections.Generic.List<TeamScoreCard>>(table, "teamScoreboards");
            Assert.Equal(5, cards.Count);
            table.PointEditMode(true);
            // Percent is entered as a whole number, so 40 is stored as 0.4.
            cards[2].ChangeTeamPoints("150");
            cards[2].ChangeTeamCorrectPercent("40");
            float percent = game.teams[3].GetPercent(true);
            // Entering the card's own shown text again must leave team 3's percent as it was
            // (within 3 decimals), so the shown value round-trips.
            cards[3].ChangeTeamCorrectPercent(Field<TMP_InputField>(cards[3], "correctPercentEditField").text);
            table.ConfirmEdit();
            Engine.Frame();
            Assert.Equal(150, game.teams[2].Score);
            Assert.Equal("150", cards[2].scoreLabel.text);
            Assert.Equal(0.4f, game.teams[2].GetPercent(true), 3);
            Assert.Equal(percent, game.teams[3].GetPercent(true), 3);
            // Outside edit mode, a typed change followed by ResolveChange(false) is dropped and
            // the score stays at 150.
            table.PointEditMode(false);
            cards[2].ChangeTeamPoints("90");
            cards[2].ResolveChange(false);
            Assert.Equal(150, game.teams[2].Score);
        }

        [Fact]
        public void OnlineShowCollectsAndScoresThePlayersAnswers()
        {
            AllPlayGameManager game = Show();
            Engine.Frame(3);
            // OpenRoom returns the access code of a room on the local quiz server, and Join
            // registers a player there and returns the player's id.
            string code = OpenRoom(game, 5);
            var ids = new[] { Join(code, "Ann", "Team 2"), Join(code, "Bob", "") };
            Run(() => game.players.Count == 2);
            var table = Field<ScoreBoardPanel>(game, "_playerScoreBoard");
            table.RefreshPlayersClick();
            Engine.Frame(2);
            Assert.Equal("2", Field<TextMeshProUGUI>(table, "playerCountLabel").text);
            game.StartGame();
            Assert.False(string.IsNullOrEmpty(game.gameRoom.started_at));
            // Ann named Team 2 on joining and lands in teams[1]; Bob gave no team.
            Assert.Same(game.teams[1], game.players.Single(p => p.playerID == ids[0]).team);
            Engine.Frame(2);

            game.NextQuestion();
            Engine.Frame(3);
            game.ToggleVoting();
            Engine.Frame(2);
            // Opening voting sets question_open in the server's stored room data.
            Assert.True((bool)QuizServerHost.Store.Rooms.Single(r => (string)r["access_code"] == code)["game_data"]["question_open"]);
            int question = game.gameRoom.game_data.question_no;
            // Answers are posted to the server as a player would send them, tagged with the
            // current question number.
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + ids[0] + ",\"question_no\":" + question + ",\"choice\":\"B\"}}");
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + ids[1] + ",\"question_no\":" + question + ",\"choice\":\"C\"}}");
            Run(() => game.players.All(p => !string.IsNullOrEmpty(p.GetCurrentAnswer())));
            game.ToggleVoting();
            game.ShowNextSlide();
            // Choice B earns Ann one point and choice C earns Bob none.
            Assert.Equal(new[] { 1, 0 }, ids.Select(id => game.players.Single(p => p.playerID == id).playerScore));

            Engine.Frame(2);
            game.EndGame();
            Engine.Frame(2);
            // Ending the game stamps ended_at on the server's room.
            Assert.False(string.IsNullOrEmpty((string)QuizServerHost.Store.Rooms.Single(r => (string)r["access_code"] == code)["ended_at"]));
        }

        [Fact]
        public void EachScoringModeScoresACorrectAnswer()
        {
            // The fresh AllPlayGameData becomes the shared instance the player's scoring reads, so
            // changes to scoringMode below take effect.
            var data = GeneralGameData.Instance = new AllPlayGameData();
            var player = new PlayerClass(-1, 0, "Ann", 0, true);
            int question = 0;
            // Each call starts a new numbered question with answer A, sets the same percent
            // values, and resolves it as right or wrong.
            void Answer(bool correct)
            {
                player.NewQuestion(question++, "A");
                player.SetQuestionPercentValue(30, 2);
                player.ResolveQuestion(correct);
            }
            Answer(true);
            // In the default mode, a correct answer adds 2.
            Assert.Equal(2, player.playerScore);
            data.scoringMode = ScoringMode.Combo;
            Answer(true);
            Answer(true);
            // In Combo mode the streak carries on from the first correct answer, so the second and
            // third correct answers add 4 and 6.
            Assert.Equal(2 + 4 + 6, player.playerScore);
            Answer(false);
            Answer(true);
            // A wrong answer breaks the streak, so the next correct one adds 2 again: 12 plus 2 is
            // 14.
            Assert.Equal(14, player.playerScore);
            data.scoringMode = ScoringMode.Competitive;
            Answer(true);
            // In Competitive mode, a correct answer with these values adds 140.
            Assert.Equal(14 + 140, player.playerScore);
        }

        [Fact]
        public void SkipPauseThemeAndResultsExport()
        {
            AllPlayGameManager game = Show();
            Engine.Frame(3);
            // The tutorial game's theme sets the background sprite named 10 background.
            Assert.Equal("10 background", ((AllPlayThemeSetter)PlayThemeSetter.Instance).background10.sprite.name);
            game.RandomlyGeneratePlayersOffline(GameObject.Find("SimulatePlayers"));
            game.AdvanceState();
            game.TogglePause();
            // Pausing makes Paused the current state, and toggling again removes it from the state
            // stack.
            Assert.Equal(Play.State.Paused, game.CurrentState);
            game.TogglePause();
            Assert.False(Play.StateManager.ContainsState(Play.State.Paused));

            game.NextQuestion();
            Click("SkipToButton");
            var thumbs = Object.FindObjectsOfType<SkipToQuestionButtonAP>();
            // With the Question sequence showing, only the third thumbnail, the Survey, can be
            // chosen; earlier and current ones are disabled.
            Assert.Equal(new[] { false, false, true }, thumbs.Select(t => Field<Button>(t, "_buttonScript").interactable));
            thumbs[2].ButtonClicked();
            Engine.Frame();
            // A skip takes effect only after the confirm panel, and the panel closes afterwards.
            Object.FindObjectOfType<ConfirmSkipQuestionPanel>().Confirm();
            Engine.Frame();
            Assert.Equal(AllPlaySequenceType.Survey, game.activeQuestion.SequenceType);
            Assert.Null(GameObject.Find("Confirm"));

            game.ToggleVoting();
            Engine.Frame(3);
            game.ToggleVoting();
            string path = Path.Combine(Dir, "results.csv");
            // The export dialog is answered with a path in the test folder.
            SFB.StandaloneFileBrowser.QueueAnswer(path);
            Field<CSVExport>(game, "_csvExportButton").ButtonClick();
            string[] lines = File.ReadAllLines(path);
            Assert.Equal("Session number:OFFLINE", lines[2]);
            // There is one column per sequence played as question or survey, Q1 and S1, after the
            // four participant columns.
            Assert.Equal("Participants:,Team,Percent Correct,Final Score,Q1,S1,", lines[4]);
            // Ten player rows follow the header, each with as many commas as the header.
            Assert.All(lines.Skip(5).Take(10), row => Assert.Equal(6, row.Split(',').Length - 1));
            // Both totals are 0% because the question was skipped and the survey has no right
            // answer.
            Assert.Contains("TOTAL CORRECT BY QUESTION,,,,0%,0%,", lines);
        }

        [Fact]
        public void VideoSlidePlaysTheVideoBesideThePackageAndScrubs()
        {
            string package = Path.Combine(Dir, "Video-ap.gsp");
            PlayerPrefs.SetString("FileName", package);
            PlayerPrefs.SetString("currentversion", "1.0.00");
            string pdf = Path.Combine(Dir, "video.pdf");
            TestPdf.Write(pdf, "2|1|5|clip|0.25,0.5,0.5,0.25", "2|2|2|2|1");
            AllPlayBackendManager backend = Editor();
            SFB.StandaloneFileBrowser.QueueAnswer(pdf);
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // The import runs under German culture, which writes a comma as the decimal separator,
            // so the decimals in the page string must not be parsed by the current culture; the
            // culture is restored after loading.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            System.Globalization.CultureInfo.CurrentCulture = culture;
            Assert.Equal(AllPlaySequenceType.VideoInfo, AllPlayGameData.Instance.Questions[0].SequenceType);
            // clip.mp4 does not exist yet at import, so the error log names it with its slide.
            Assert.Contains("- clip (Slide 1)", ErrorLog.Instance.textMessage.text);
            backend.SaveButton();

            // The video file is written beside the package only now, so the show finds it.
            File.WriteAllBytes(Path.Combine(Dir, "clip.mp4"), new byte[16]);
            AllPlayGameManager game = Show(package);
            var video = Object.FindObjectOfType<VideoSlide>();
            var bar = Object.FindObjectOfType<VideoScrubBar>();
            Engine.Frame(3);
            game.RandomlyGeneratePlayersOffline(GameObject.Find("SimulatePlayers"));
            game.AdvanceState();
            Engine.Frame(2);
            Assert.True(Play.StateManager.ContainsState(Play.State.VideoSlide));
            // The player's url points at the file beside the package, and playback has started.
            Assert.EndsWith("clip.mp4", video.videoPlayer.url);
            Assert.True(video.videoPlayer.isPlaying);
            Assert.Equal(new Vector2(960, 270), video.videoRect.sizeDelta);
            Assert.Equal(new Vector2(480, -540), video.videoRect.anchoredPosition);

            // Setting length directly relies on the VideoPlayer stub, which allows it.
            video.videoPlayer.length = 20;
            bar.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(100, 0) });
            Assert.True(video.scrubbing);
            // A press at x 100 on a 20-second video seeks to 15 seconds; reading right after the
            // seek returns it unchanged because no time has passed.
            Assert.Equal(15, video.videoPlayer.time, 3);
            // Releasing the pointer ends scrubbing.
            bar.OnPointerUp(null);
            Assert.False(video.scrubbing);
        }

        [Fact]
        public void DebugPanelChangesTheShowOptionsAndTheViewsToggle()
        {
            AllPlayGameManager game = Show();
            // The debug panel starts inactive, so it is found with inactive children included and
            // is switched on after the scene settles.
            var debug = Scenes.Root.GetComponentInChildren<AllPlayDebug>(true);
            Engine.Frame(3);
            debug.gameObject.SetActive(true);
            Assert.True(debug.numericToggle.isOn);
            // Score mode 2 sets the scoreboard animation option to 2 and the board option to
            // Instant.
            debug.SetScoreMode(2);
            debug.SetSlidesMode((int)AllPlayBuildOption.Together);
            // Rise time index 2 gives an animation time of 3.
            debug.SetScoreBoardRiseTime(2);
            var scoreBoard = Field<DynamicScoreboard>(debug, "scoreBoard");
            Assert.Equal(2, scoreBoard.animationOption);
            Assert.Equal(AllPlayScoreBoard.Instant, AllPlayGameData.Instance.scoreBoardOption);
            Assert.Equal(3, scoreBoard.animationTime);

            game.RandomlyGeneratePlayersOffline(GameObject.Find("SimulatePlayers"));
            game.AdvanceState();
            game.NextQuestion();
            Engine.Frame(2);
            // With slides built together, the next question shows as QuestionLast.
            Assert.True(Play.StateManager.ContainsState(Play.State.QuestionLast));
            game.ShowRightWrong();
            Assert.True(Play.StateManager.ContainsState(Play.State.RightWrongPercent));
            // ShowRightWrong toggles: a second call takes the right/wrong view away.
            game.ShowRightWrong();
            Assert.False(Play.StateManager.ContainsState(Play.State.RightWrongPercent));
            game.ShowPollResponse();
            Assert.True(Play.StateManager.ContainsState(Play.State.ShowingPollResults));
            Click("ScoreboardButton");
            Assert.True(Play.StateManager.ContainsState(Play.State.ScoreBoardResultsShown));
            // The second scoreboard click leaves the results view for NextQuestion with PostScore.
            Click("ScoreboardButton");
            Assert.True(Play.StateManager.ContainsState(Play.State.NextQuestion) && Play.StateManager.ContainsState(Play.State.PostScore));
        }
    }
}
