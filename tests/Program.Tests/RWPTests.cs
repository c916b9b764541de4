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
    }
}
