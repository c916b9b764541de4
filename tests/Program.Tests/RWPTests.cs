/*
 * Drives the RWP editor scene (RWPBackendManager) and the RWP play scene (RWPGameManager) through
 * the calls their UI makes. Editor tests pick a file with SFB.StandaloneFileBrowser.QueueAnswer,
 * import it, wait for loadingImages to turn false, edit and save. They then reload with
 * EditingInProgressGame at 1 and read the saved game back through RWPGameData.Instance. Show tests
 * open the bundled tutorial package and step it by key presses and manager calls. Each step is
 * checked against Play.StateManager, the team scores, the theme and the exported CSV.
 */
using System.IO;
using System.Linq;
using RWP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // RWP (right / wrong / pass): the editor and the show.
    public class RWPTests : EngineTest
    {
        static string TemplatePdf { get { return Path.Combine(Application.streamingAssetsPath, "PDFs", "RWP Template.pdf"); } }

        /// <summary>
        /// What the editor opens depends on the FileName and EditingInProgressGame prefs set before
        /// this call.
        /// </summary>
        static RWPBackendManager Editor() { return Load<RWPBackendManager>(Utility.rwpBackendSceneName); }

        [Fact]
        public void ImportGroupsPagesIntoSequencesAndTheEditIsSaved()
        {
            PlayerPrefs.SetString("FileName", Path.Combine(Dir, "Quiz-rwp.gsp"));
            PlayerPrefs.SetString("currentversion", "1.0.00");
            RWPBackendManager backend = Editor();
            // QueueAnswer supplies the path the file dialog returns to the next import.
            SFB.StandaloneFileBrowser.QueueAnswer(TemplatePdf);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            Assert.Equal("RWP Template.pdf", Host.Program.Shown(GameObject.Find("PdfName")));
            var questions = RWPGameData.Instance.Questions;
            // The template gives three sequences: an info slide of one page, then two questions of
            // two pages each.
            Assert.Equal(new[] { SlideType.Info, SlideType.Question, SlideType.Question }, questions.Select(q => q.SequenceType));
            Assert.Equal(new[] { 1, 2, 2 }, questions.Select(q => q.SequencePages.Count));
            // Only the first three board previews are filled; the fourth stays inactive.
            Assert.All(backend.rwpBoardSquaresPreviews.Take(3), t => Assert.True(t.Done));
            Assert.False(backend.rwpBoardSquaresPreviews[3].gameObject.activeSelf);

            var replace = (RWPBackendReplacePanel)backend.updateQuestionPanel;
            // Opening the third preview and picking dropdown value 0 moves it to the front. The
            // order becomes 1, 2, 0 because the other two shift down by one.
            backend.rwpBoardSquaresPreviews[2].ActivePreviewPanel();
            replace.questionDropDown.value = 0;
            replace.FinishEdit();
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.CurrentSequenceOrderInGame));
            backend.rwpBoardSquaresPreviews[0].ActivePreviewPanel();
            // Turning questionActiveToggle on for the first sequence hides it. The reload below
            // reads this back as IsUsed false and Hidden true.
            replace.questionActiveToggle.isOn = true;
            replace.FinishEdit();
            backend.SaveButton();

            // With EditingInProgressGame at 1, the reload must bring back the saved order and the
            // hidden flag.
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            Run(() => !backend.loadingImages, 1000);
            Assert.Equal(new[] { 1, 2, 0 }, RWPGameData.Instance.Questions.Select(q => q.CurrentSequenceOrderInGame));
            Assert.False(RWPGameData.Instance.Questions[0].IsUsed);
            Assert.True(backend.rwpBoardSquaresPreviews[0].Hidden);

            PlayerPrefs.SetInt("EditingInProgressGame", 0);
            backend = Editor();
            // The four barcode texts are written in this file order. Import still groups them into
            // two sequences of two pages, ordered 0 and 1.
            string pdf = Path.Combine(Dir, "out of order.pdf");
            TestPdf.Write(pdf, "4|3|2", "4|3|3", "4|1|2", "4|1|3");
            SFB.StandaloneFileBrowser.QueueAnswer(pdf);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            Assert.Equal(new[] { 2, 2 }, RWPGameData.Instance.Questions.Select(q => q.SequencePages.Count));
            Assert.Equal(new[] { 0, 1 }, RWPGameData.Instance.Questions.Select(q => q.CurrentSequenceOrderInGame));
        }

        [Fact]
        public void ScoringPresetsAreStoredSavedAndDiscarded()
        {
            PlayerPrefs.SetString("FileName", Path.Combine(Dir, "Quiz-rwp.gsp"));
            PlayerPrefs.SetString("currentversion", "1.0.00");
            RWPBackendManager backend = Editor();
            var panel = Object.FindObjectOfType<RWPBackendScorePanel>();
            // _scoreSetObjects is private, so it is read through Field; the test then treats it as
            // five set objects.
            var sets = Field<RWPBackendScoreSetObject[]>(panel, "_scoreSetObjects");
            // The panel is switched off during the import and back on after it. All five sets are
            // then shown.
            panel.gameObject.SetActive(false);
            SFB.StandaloneFileBrowser.QueueAnswer(TemplatePdf);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            panel.gameObject.SetActive(true);
            Assert.All(sets, s => Assert.True(s.gameObject.activeSelf));
            // A count of 1 leaves sets[0] and sets[1] shown. After the reload, activeScoreSets
            // reads back as 1.
            panel.SetScoringSetCount(1);
            Assert.Equal(new[] { true, true, false, false, false }, sets.Select(s => s.gameObject.activeSelf));

            sets[1].SetSetName("Final");
            sets[1].SetRight("250");
            sets[1].SetWrong("-50");
            sets[1].SetPass("5");
            sets[1].SetTimer("30");
            var right = Field<TMPro.TMP_InputField>(sets[1], "_rightField");
            // The right field is edited directly, without SetRight. DiscardChanges puts back 250,
            // the value last given to SetRight.
            right.text = "999";
            sets[1].DiscardChanges();
            Assert.Equal("250", right.text);
            backend.SaveButton();

            // The strings passed to the setters come back as numbers after the reload. Wager was
            // never set and stays false.
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            Editor();
            Assert.Equal(1, RWPGameData.Instance.activeScoreSets);
            var preset = RWPGameData.Instance.ScoreSets[1];
            Assert.Equal(("Final", 250, -50, 5, 30, false), (preset.name, preset.rightPoints, preset.wrongPoints, preset.passPoints, preset.time, preset.wager));
        }

        static string Example { get { return Path.Combine(Application.streamingAssetsPath, "ExampleGames", "Right-Wrong-Pass Tutorial Game-rwp.gsp"); } }

        /// <summary>
        /// Opens the play scene with the tutorial package under the name Show-rwp.gsp.
        /// </summary>
        RWPGameManager Show() { return Show<RWPGameManager>(Utility.rwpPlaySceneName, Example, "Show-rwp.gsp"); }

        [Fact]
        public void WholeShowJudgesTeamsAndBanksThePresetsPoints()
        {
            RWPGameManager game = Show();
            // The two panels are found before stepping. The checks below expect screens[0] to show
            // the question page and screens[1] the answer slide.
            var screens = Object.FindObjectsOfType<Play.QuestionPanel>();
            Engine.Frame(3);
            Assert.Equal("Scoring Set 1", game.activeScoreSet.name);
            Assert.Equal("00 scoreBackground", ((RWPThemeSetter)PlayThemeSetter.Instance).scoreBackground00.sprite.name);
            // Return starts the show, and no logged line may start with 'Exception'.
            Input.Press(KeyCode.Return);
            Engine.Frame();
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
            // SetupQuestion(-1, -1) brings up the info slide and pushes NextQuestion.
            game.SetupQuestion(-1, -1);
            Assert.Equal(SlideType.Info, ActiveQuestionSequence.CurrentSequence.SequenceType);
            Assert.True(Play.StateManager.ContainsState(Play.State.NextQuestion));
            Engine.Frame();
            // The next Return moves to the first question in state QuestionLast. 'Slide 2 of 3'
            // counts the info slide as slide 1.
            Input.Press(KeyCode.Return);
            Engine.Frame();
            Assert.Equal(SlideType.Question, ActiveQuestionSequence.CurrentSequence.SequenceType);
            Assert.True(Play.StateManager.ContainsState(Play.State.QuestionLast));
            Engine.Frame();
            var info = Object.FindObjectOfType<QuestionInfoPanelScript>();
            Assert.Equal("Question", Field<TMPro.TextMeshProUGUI>(info, "_sequenceTypeField").text);
            Assert.Equal("Slide 2 of 3", Field<TMPro.TextMeshProUGUI>(info, "_sequenceNumberField").text);
            var sequence = ActiveQuestionSequence.CurrentSequence;
            Assert.Same(sequence.SequencePages[0].GetTexture(), screens[0].GetComponent<Image>().sprite.texture);
            Assert.Same(sequence.GetAnswerSlide().GetTexture(), screens[1].GetComponent<Image>().sprite.texture);

            // RingInOpen starts PlayTimer, and the test waits for AnswerRecieved before judging.
            game.RingInOpen();
            Assert.True(Play.PlayTimer.Instance.TimerOn);
            Run(() => Play.StateManager.ContainsState(Play.State.AnswerRecieved), 400);
            // OpenJudging pushes WaitingForAnswers. After one right, one wrong and one pass, that
            // state is gone.
            game.OpenJudging();
            Engine.Frame();
            Assert.True(Play.StateManager.ContainsState(Play.State.WaitingForAnswers));
            var rows = Object.FindObjectsOfType<RWPTeamButtons>().OrderBy(r => r.index).ToArray();
            // Button takes a row's toggle by index, including inactive children: 0 goes to
            // RightButton, 1 to WrongButton and 2 to PassButton.
            Toggle Button(int row, int i) { return rows[row].GetComponentsInChildren<Toggle>(true)[i]; }
            rows[0].RightButton(Button(0, 0));
            rows[1].WrongButton(Button(1, 1));
            rows[2].PassButton(Button(2, 2));
            Assert.False(Play.StateManager.ContainsState(Play.State.WaitingForAnswers));
            // Scoring Set 1 gives 100 for right, -100 for wrong and 0 for pass. These values sit
            // in TempScore first and show up in Score after NextQuestionButton.
            Assert.Equal(new[] { 100, -100, 0 }, game.teams.Take(3).Select(t => t.TempScore));
            Engine.Frame();
            Assert.True(Object.FindObjectOfType<RWPScoringSetPanel>().PauseSelect);
            // Team 2's score box shows -100 and its wrong stamp.
            var box = ((RWPThemeSetter)PlayThemeSetter.Instance).scoreBoxes[1];
            Assert.Equal("-100", Field<TMPro.TextMeshProUGUI>(box, "_10scoreText").text);
            Assert.True(Field<GameObject>(box, "_16wrongStamp").activeSelf);
            game.ShowNextSlide();
            Assert.True(Play.StateManager.ContainsState(Play.State.LockIn));
            // NextQuestionButton banks the scores, records the set's name on the question and
            // moves on to Questions[2].
            game.NextQuestionButton();
            Assert.Equal(new[] { 100, -100, 0 }, game.teams.Take(3).Select(t => t.Score));
            Assert.Equal("Scoring Set 1", RWPGameData.Instance.Questions[1].scoreSetName);
            Assert.Same(RWPGameData.Instance.Questions[2], ActiveQuestionSequence.CurrentSequence);
            // ShowNextSlide on the last question leads to PrePostGame. A later SkipToQuestion(0)
            // leaves the current sequence unchanged.
            game.ShowNextSlide();
            Assert.True(Play.StateManager.ContainsState(Play.State.PrePostGame));
            game.SkipToQuestion(0);
            Assert.Same(RWPGameData.Instance.Questions[2], ActiveQuestionSequence.CurrentSequence);

            var results = Object.FindObjectOfType<RWPResults>();
            string path = Path.Combine(Dir, "results.csv");
            SFB.StandaloneFileBrowser.QueueAnswer(path);
            results.ButtonClick();
            string[] lines = File.ReadAllLines(path);
            Assert.Equal("Ques #,Team 1,Team 2,Team 3,Team 4,Team 5,Total Right, Total Wrong, Total Pass, Score Set Name", lines[3]);
            Assert.Equal("1,Right,Wrong,Pass,,,1,1,1,Scoring Set 1", lines[4]);
            Assert.Equal("Score,100,-100,0,0,0,", lines[5]);
        }

        [Fact]
        public void SkippingToAQuestionSetsItUp()
        {
            RWPGameManager game = Show();
            Engine.Frame(3);
            game.SetupQuestion(-1, -1);
            // After setup, question 0, the info slide, is no longer available to choose.
            Assert.False(game.CheckQuestionAvailable(0));
            game.NextQuestionButton();

            // The skip-to panel greys out the banked first question; the third is confirmed there.
            Click("SkipToButton");
            var thumbs = Object.FindObjectsOfType<SkipToQuestionButton>();
            // The thumbnails are taken in the order FindObjectsOfType returns them, and this order
            // is compared with the expected interactable flags.
            Assert.Equal(new[] { false, true, true }, thumbs.Select(t => Field<Button>(t, "_buttonScript").interactable));
            thumbs[2].ButtonClicked();
            Engine.Frame();
            // Clicking a thumbnail only opens the confirm panel. Confirm is what loads question 3
            // in QuestionLast and removes the panel.
            Object.FindObjectOfType<ConfirmSkipQuestionPanel>().Confirm();
            Engine.Frame();
            Assert.Same(RWPGameData.Instance.Questions[2], ActiveQuestionSequence.CurrentSequence);
            Assert.True(Play.StateManager.ContainsState(Play.State.QuestionLast));
            Assert.Null(GameObject.Find("Confirm"));
            // SkipTo switches at once, with no frame or confirmation in between.
            Object.FindObjectOfType<SkipQuestionButton>().SkipTo(1);
            Assert.Same(RWPGameData.Instance.Questions[1], ActiveQuestionSequence.CurrentSequence);
        }
    }
}
