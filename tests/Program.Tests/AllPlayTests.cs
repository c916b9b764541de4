using System.IO;
using System.Linq;
using AllPlay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // AllPlay: the editor and the shows.
    public class AllPlayTests : EngineTest
    {
        static string TemplatePdf { get { return Path.Combine(Application.streamingAssetsPath, "PDFs", "AllPlay Template.pdf"); } }

        // The AllPlay editor scene: tiles from the tile prefab, the option dropdowns, the replace panel.
        AllPlayBackendManager Editor()
        {
            Add<Backend.ObjectStateManagerBackend>();
            Errors();
            GameObject go = Go("Backend");
            var backend = go.AddComponent<AllPlayBackendManager>();
            backend.targetGameType = GameTypes.AllPlay;
            backend.boardSquaresPreviewHolder = Add<GridLayoutGroup>();
            GameObject tile = Prefab("Tile");
            tile.AddComponent<Button>();
            Set(backend, "_boardTilePrefab", Wire(tile.AddComponent<AllPlayBackendPreviewButton>()));
            Set(backend, "_tileCount", 6);
            var replace = Wire(Add<AllPlayBackendReplacePanel>());
            replace.questionDropDown.onValueChanged.AddListener(replace.ChangeQuestionNumber);
            replace.questionActiveToggle.onValueChanged.AddListener(replace.ToggleQuestionEnabled);
            backend.updateQuestionPanel = replace;
            Wire(backend);
            backend.mainImportButton.examplePDFName = "AllPlay Template.pdf";
            Set(backend.mainImportButton, "_minPageCount", 1);
            backend.missingTexture = new Texture2D(4, 4);
            return backend;
        }

        [Fact]
        public void ImportGroupsPagesIntoSequencesAndTheOptionsAreSaved()
        {
            string package = Path.Combine(Dir, "Quiz-ap.gsp");
            PlayerPrefs.SetString("FileName", package);
            PlayerPrefs.SetString("currentversion", "1.0.00");
            AllPlayBackendManager backend = Editor();
            Start();
            SFB.StandaloneFileBrowser.QueueAnswer(TemplatePdf);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Run(() => !backend.loadingImages, 1000);
            var questions = AllPlayGameData.Instance.Questions;
            Assert.Equal(new[] { AllPlaySequenceType.Info, AllPlaySequenceType.Question, AllPlaySequenceType.Survey }, questions.Select(q => q.SequenceType));
            Assert.Equal(new[] { 1, 2, 1 }, questions.Select(q => q.SequencePages.Count));
            Assert.Equal(3, questions[1].AnswerCount);
            Assert.Equal(1, questions[1].CorrectAnswer);
            Assert.All(backend.allPlayBoardSquaresPreviews.Take(3), t => Assert.True(t.Done));
            Assert.False(backend.allPlayBoardSquaresPreviews[3].gameObject.activeSelf);

            var replace = (AllPlayBackendReplacePanel)backend.updateQuestionPanel;
            backend.allPlayBoardSquaresPreviews[2].ActivePreviewPanel();
            replace.questionDropDown.value = 0;
            replace.FinishEdit();
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.CurrentSequenceOrderInGame));
            backend.allPlayBoardSquaresPreviews[0].ActivePreviewPanel();
            replace.questionActiveToggle.isOn = true;
            replace.FinishEdit();
            backend.SetQuestionBuildOption((int)AllPlayBuildOption.Together);
            backend.SetAnimationType(1);
            backend.SetTeamMode(1);
            backend.SetLoginMode(1);
            backend.SetNumericTimer(1);
            backend.SaveButton();

            NextScene();
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            Start();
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
        }
    }
}
