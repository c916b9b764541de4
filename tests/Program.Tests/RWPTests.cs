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

        // The RWP editor scene: tiles from the tile prefab and the replace panel.
        RWPBackendManager Editor()
        {
            Add<Backend.ObjectStateManagerBackend>();
            Errors();
            GameObject go = Go("Backend");
            var backend = go.AddComponent<RWPBackendManager>();
            backend.targetGameType = GameTypes.RWP;
            backend.boardSquaresPreviewHolder = Add<GridLayoutGroup>();
            GameObject tile = Prefab("Tile");
            tile.AddComponent<Button>();
            Set(backend, "_boardTilePrefab", Wire(tile.AddComponent<RWPBackendPreviewButton>()));
            Set(backend, "_tileCount", 6);
            var replace = Wire(Add<RWPBackendReplacePanel>());
            replace.questionDropDown.onValueChanged.AddListener(replace.ChangeQuestionNumber);
            replace.questionActiveToggle.onValueChanged.AddListener(replace.ToggleQuestionEnabled);
            backend.updateQuestionPanel = replace;
            Wire(backend);
            backend.mainImportButton.examplePDFName = "RWP Template.pdf";
            Set(backend.mainImportButton, "_minPageCount", 1);
            backend.missingTexture = new Texture2D(4, 4);
            return backend;
        }

        [Fact]
        public void ImportGroupsPagesIntoSequencesAndTheEditIsSaved()
        {
            PlayerPrefs.SetString("FileName", Path.Combine(Dir, "Quiz-rwp.gsp"));
            PlayerPrefs.SetString("currentversion", "1.0.00");
            RWPBackendManager backend = Editor();
            Start();
            SFB.StandaloneFileBrowser.QueueAnswer(TemplatePdf);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            var questions = RWPGameData.Instance.Questions;
            Assert.Equal(new[] { SlideType.Info, SlideType.Question, SlideType.Question }, questions.Select(q => q.SequenceType));
            Assert.Equal(new[] { 1, 2, 2 }, questions.Select(q => q.SequencePages.Count));
            Assert.All(backend.rwpBoardSquaresPreviews.Take(3), t => Assert.True(t.Done));
            Assert.False(backend.rwpBoardSquaresPreviews[3].gameObject.activeSelf);

            var replace = (RWPBackendReplacePanel)backend.updateQuestionPanel;
            backend.rwpBoardSquaresPreviews[2].ActivePreviewPanel();
            replace.questionDropDown.value = 0;
            replace.FinishEdit();
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.CurrentSequenceOrderInGame));
            backend.rwpBoardSquaresPreviews[0].ActivePreviewPanel();
            replace.questionActiveToggle.isOn = true;
            replace.FinishEdit();
            backend.SaveButton();

            NextScene();
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            Start();
            Run(() => !backend.loadingImages, 1000);
            Assert.Equal(new[] { 1, 2, 0 }, RWPGameData.Instance.Questions.Select(q => q.CurrentSequenceOrderInGame));
            Assert.False(RWPGameData.Instance.Questions[0].IsUsed);
            Assert.True(backend.rwpBoardSquaresPreviews[0].Hidden);
        }

        [Fact]
        public void ScoringPresetsAreStoredSavedAndDiscarded()
        {
            PlayerPrefs.SetString("FileName", Path.Combine(Dir, "Quiz-rwp.gsp"));
            PlayerPrefs.SetString("currentversion", "1.0.00");
            RWPBackendManager backend = Editor();
            GameObject panelObject = Go("ScorePanel");
            panelObject.SetActive(false);
            var panel = panelObject.AddComponent<RWPBackendScorePanel>();
            var sets = Enumerable.Range(0, 5).Select(i =>
            {
                var set = Wire(Add<RWPBackendScoreSetObject>(panelObject));
                Set(set, "index", i);
                return set;
            }).ToArray();
            Set(panel, "_scoreSetObjects", sets);
            Wire(panel);
            Start();
            SFB.StandaloneFileBrowser.QueueAnswer(TemplatePdf);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            panelObject.SetActive(true);
            Assert.All(sets, s => Assert.True(s.gameObject.activeSelf));
            panel.SetScoringSetCount(1);
            Assert.Equal(new[] { true, true, false, false, false }, sets.Select(s => s.gameObject.activeSelf));

            sets[1].SetSetName("Final");
            sets[1].SetRight("250");
            sets[1].SetWrong("-50");
            sets[1].SetPass("5");
            sets[1].SetTimer("30");
            var right = Field<TMPro.TMP_InputField>(sets[1], "_rightField");
            right.text = "999";
            sets[1].DiscardChanges();
            Assert.Equal("250", right.text);
            backend.SaveButton();

            NextScene();
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            Editor();
            Start();
            Assert.Equal(1, RWPGameData.Instance.activeScoreSets);
            var preset = RWPGameData.Instance.ScoreSets[1];
            Assert.Equal(("Final", 250, -50, 5, 30, false), (preset.name, preset.rightPoints, preset.wrongPoints, preset.passPoints, preset.time, preset.wager));
        }
    }
}
