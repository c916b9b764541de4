/*
 * Covers Feud in two parts. The editor imports a question PDF, lets questions be reordered, hidden
 * and rescored, and saves them. The live show is driven by NextButton, key presses through
 * Input.Press, and the answer, strike and timer buttons. GameState steps through numeric stages
 * checked along the way, for example 10 after introducing the round, 30 once a team rings in and
 * 500 at the end. The show tests load the Feud tutorial package under the name Show-cf.gsp. The
 * online test also opens a room on the quiz server host and posts player buzzes to it.
 */
using System.IO;
using System.Linq;
using Feud;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // Feud: the editor and the show.
    public class FeudTests : EngineTest
    {
        static FeudBackendManager Editor() { return Load<FeudBackendManager>(Utility.feudBackendSceneName); }

        [Fact]
        public void ImportReadsEachPagesAnswersAndTheEditedOrderIsSaved()
        {
            string package = Path.Combine(Dir, "Survey-cf.gsp");
            PlayerPrefs.SetString("FileName", package);
            PlayerPrefs.SetString("currentversion", "1.0.00");
            string categories = Path.Combine(Dir, "cat.pdf");
            TestPdf.Write(categories, "1|1|0|$$Animals$$");
            FeudBackendManager backend = Editor();
            SFB.StandaloneFileBrowser.QueueAnswer(categories);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            // A Categories PDF is refused with an error message, since this editor expects a Feud
            // question file.
            Assert.StartsWith("Ooops... This is a Categories Question File and we were expecting one for Feud.", ErrorLog.Instance.textMessage.text);

            // The placeholder template gives three questions with 2, 3 and 5 answers. Only three
            // board previews are active, each marked done, and question 2 scores 40, 30, 20, 10.
            backend.mainImportButton.PlaceHolderPDFSelected();
            Run(() => !backend.loadingImages, 1000);
            Engine.Frame();
            Assert.Equal("Feud Template.pdf", Host.Program.Shown(GameObject.Find("PdfName")));
            FeudQuestionData[] questions = FeudGameData.Instance.Questions;
            Assert.Equal(new[] { 2, 3, 5 }, questions.Select(q => q.AnswerCount));
            Assert.Equal(new[] { 40, 30, 20, 10 }, questions[1].AnswerScores.Take(4));
            Assert.Equal("1", backend.feudBoardSquaresPreviews[0].questionNumberLabel.text);
            Assert.All(backend.feudBoardSquaresPreviews.Take(3), t => Assert.True(t.Done));
            Assert.False(backend.feudBoardSquaresPreviews[3].gameObject.activeSelf);

            // Choosing question 0 for the third square leaves the indices 1, 2, 0. That square's
            // label shows index 0 as "1".
            var replace = (FeudBackendReplacePanel)backend.updateQuestionPanel;
            backend.feudBoardSquaresPreviews[2].ActivePreviewPanel();
            replace.questionDropDown.value = 0;
            replace.FinishEdit();
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.QuestionIndex));
            Assert.Equal("1", backend.feudBoardSquaresPreviews[2].questionNumberLabel.text);
            backend.feudBoardSquaresPreviews[1].ActivePreviewPanel();
            // Ticking the active toggle on the second square hides it, and after the reload it is
            // expected to have Active false.
            replace.questionActiveToggle.isOn = true;
            replace.FinishEdit();
            Assert.True(backend.feudBoardSquaresPreviews[1].Hidden);
            // UpdatePointValue(0, 1, 35) is expected to set the first question's AnswerScores[1]
            // to 35.
            backend.UpdatePointValue(0, 1, 35);
            backend.SaveButton();

            // With EditingInProgressGame at 1, the reopened editor is expected to show the saved
            // order, hidden flag and score.
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            Run(() => !backend.loadingImages, 1000);
            questions = FeudGameData.Instance.Questions;
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.QuestionIndex));
            Assert.False(questions[1].Active);
            Assert.Equal(35, questions[0].AnswerScores[1]);
        }

        static string Example { get { return Path.Combine(Application.streamingAssetsPath, "ExampleGames", "Feud Tutorial Game-cf.gsp"); } }

        FeudGameManager Show() { return Show<FeudGameManager>(Utility.feudPlaySceneName, Example, "Show-cf.gsp"); }

        [Fact]
        public void WholeShowRunsFromTheIntroToTheEnd()
        {
            FeudGameManager game = Show();
            Engine.Frame(3);
            // The next button's label is read through private fields so each show step can be
            // checked by its caption.
            var nextLabel = Field<TextMeshProUGUI>(Field<ChangeButtonText>(game, "nextButton"), "_textBox");
            Assert.Equal("Show Team 1", nextLabel.text);
            game.NextButton();
            Input.Press(KeyCode.Return);
            Engine.Frame();
            Assert.Equal("Introduce Round", nextLabel.text);
            game.NextButton();
            Assert.Equal(10, game.GameState);
            Assert.Equal("1", Field<RoundNumberPanelScript>(game, "roundCard").roundNumberTextBox.text);
            // A key press before the round opens does not ring in. After NextButton the state is
            // 25, waiting for a ring-in.
            Input.Press(KeyCode.Alpha2);
            Engine.Frame();
            game.NextButton();
            Assert.Equal(25, game.GameState);

            FeudLightFade leftBulb = game.lightControl.leftLights[2].grouping[0];
            // At state 25, key 1 rings in team 1 (state 30, ring-in state 2). Key 2 then leaves
            // team 2 at 0 and the state at 30. The tracked left bulb is off at first and powers up
            // later.
            Input.Press(KeyCode.Alpha1);
            Engine.Frame();
            Assert.Equal(30, game.GameState);
            Assert.Equal(2, game.teams[0].RingInState);
            Input.Press(KeyCode.Alpha2);
            Engine.Frame();
            Assert.Equal(new[] { 0, 30 }, new[] { game.teams[1].RingInState, game.GameState });
            Assert.False(leftBulb.powered);
            Run(() => leftBulb.powered);

            // The first question shows three answer boxes. Two corner pixels of the third tile
            // have red between 0.55 and 0.65, and tile heights match the other screen's copy.
            var groups = Field<FeudAnswerGroupScript[]>(game, "questionAnswerGroups");
            Assert.True(groups[0].gameObject.activeSelf);
            Assert.Equal(new[] { true, true, true, false }, groups[0].answerBoxes.Take(4).Select(b => b.gameObject.activeSelf));
            Texture2D tile = groups[0].answerBoxes[2].sprite.texture;
            Assert.All(new[] { tile.GetPixel(2, 2), tile.GetPixel(tile.width - 3, tile.height - 3) }, c => Assert.InRange(c.r, 0.55f, 0.65f));
            Assert.Equal(groups[0].answerBoxes[1].sprite.texture.height, groups[0].otherScreenGroup.answerBoxes[1].sprite.texture.height);

            // Revealing answer 0 banks 50 points, dims the box and reaches state 45.
            // ControlScreenRing(0) gives the first team control at state 50.
            game.CorrectAnswer(0);
            Run(() => game.GameState == 45);
            Assert.Equal(50, game.currentQuestionPoints);
            Assert.NotNull(groups[0].answerBoxes[0].GetComponentInChildren<DimBoxScript>());
            game.ControlScreenRing(0);
            Assert.Equal(50, game.GameState);
            // One strike, then answer 1 adds 30 for 50 + 30 = 80. Two more strikes make three and
            // pass play to the second team at state 200. Its wrong answer reaches state 300 and
            // gives the first team the 80 points.
            game.WrongButton();
            Assert.Equal(1, game.strikes);
            game.CorrectAnswer(1);
            Run(() => !game.waiting && game.GameState == 50);
            Assert.Equal(80, game.currentQuestionPoints);
            game.WrongButton();
            game.WrongButton();
            Run(() => game.GameState == 200);
            Assert.Equal(1, game.activeTeam);
            game.WrongButton();
            Assert.Equal(300, game.GameState);
            Run(() => !game.waiting);
            Assert.Equal(80, game.teams[0].Score);
            Assert.Equal(0, game.teams[1].Score);

            // Revealing the last answer gives state 310, and NextButton opens question index 1 at
            // state 15.
            game.CorrectAnswer(2);
            Assert.Equal(310, game.GameState);
            game.NextButton();
            Assert.Equal(15, game.GameState);
            Assert.Equal(1, game.activeQuestionNumber);
            Assert.True(groups[1].gameObject.activeSelf);
            // SkipToQuestion(1) moves to index 2, and skipping from there reaches the end state
            // 500.
            game.SkipToQuestion(1);
            Assert.Equal(2, game.activeQuestionNumber);
            game.SkipToQuestion(2);
            Assert.Equal(500, game.GameState);
            game.NextButton();
            Assert.True(Field<GameObject>(game, "gameOverPanel").activeSelf);
        }

        // Intro, round card, then team 1 rings in with its key.
        static void RingInFirstTeam(FeudGameManager game)
        {
            for (int i = 0; i < 4; i++) game.NextButton();
            Input.Press(KeyCode.Alpha1);
            Engine.Frame();
        }

        [Fact]
        public void AnswerTimerEndsTheAnswerTimeAndScoresCanBeEdited()
        {
            FeudGameManager game = Show();
            // The answer-over clip is set to a known buzz clip, so its playing can be checked by
            // reference when time runs out.
            AudioClip over = AudioManagerScript.Instance.buzzClip[4];
            AudioManagerScript.Instance.answerTimerOverClip = over;
            Engine.Frame(3);
            RingInFirstTeam(game);
            var timer = Field<GenericTimer>(game, "timerObject");
            // TimerButton starts the answer timer at 5, and 40 frames bring the readout to 3. Once
            // it stops, the over clip is on the audio player, and two more presses leave the
            // display hidden.
            game.TimerButton();
            Assert.True(timer.display.activeSelf);
            Assert.Equal("5", timer.readout.text);
            Engine.Frame(40);
            Assert.Equal("3", timer.readout.text);
            Run(() => !timer.timerOn);
            Assert.Same(over, AudioManagerScript.Instance.player.clip);
            game.TimerButton();
            game.TimerButton();
            Assert.False(timer.display.activeSelf);

            // ReplaceScore sets the second team's score to 120 and its score display text to
            // match.
            game.ReplaceScore(1, 120);
            Assert.Equal(120, game.teams[1].Score);
            Assert.Equal("120", Field<ScoreDisplayGeneralScript[]>(game, "scoreDisplays")[1].scoreTextBox.GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void OnlineShowRingsInThePlayersTeam()
        {
            FeudGameManager game = Show();
            Engine.Frame(3);
            string code = OpenRoom(game, 2);
            // Ann joins as Team 2, so after the online start her player belongs to teams[1].
            int ann = Join(code, "Ann", "Team 2");
            Run(() => game.players.Count == 1);
            Assert.True(game.StartGameOnline());
            Assert.Same(game.teams[1], game.players[0].team);
            Engine.Frame(2);

            for (int i = 0; i < 4; i++) game.NextButton();
            Engine.Frame(2);
            Assert.True(game.gameRoom.game_data.question_open);
            // Once the question is open, a buzz posted for Ann to the room's answers endpoint
            // rings in her team: state 30 and active team 1.
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + ann + ",\"question_no\":0,\"choice\":\"buzz\"}}");
            Run(() => game.GameState == 30);
            Assert.Equal(1, game.activeTeam);

            // Round two opens with no team rung in until Ann buzzes again.
            game.SkipToQuestion(1);
            Assert.Equal(15, game.GameState);
            game.NextButton();
            // Twenty frames after the next question opens, the state is still 25 with Ann's team
            // not rung in, until her new buzz.
            Engine.Frame(20);
            Assert.Equal(25, game.GameState);
            Assert.Equal(0, game.teams[1].RingInState);
            QuizServerHost.Post($"rooms/{code}/answers.json", "{\"answer\":{\"player_id\":" + ann + ",\"question_no\":0,\"choice\":\"buzz\"}}");
            Run(() => game.GameState == 30);

            Engine.Frame(2);
            // Skipping indices 0 and 1 reaches state 500. The next NextButton closes the game, and
            // the store's room with this access code gets a non-empty ended_at.
            for (int i = 0; i < 2; i++) game.SkipToQuestion(i);
            Assert.Equal(500, game.GameState);
            game.NextButton();
            Engine.Frame(2);
            Assert.False(string.IsNullOrEmpty((string)QuizServerHost.Store.Rooms.Single(r => (string)r["access_code"] == code)["ended_at"]));
        }
    }
}
