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
        // The Feud editor scene: six question tiles, two team panels, the replace panel and the import button.
        FeudBackendManager Editor()
        {
            Add<Backend.ObjectStateManagerBackend>();
            GameObject errors = Go("ErrorLog");
            errors.SetActive(false);
            Wire(errors.AddComponent<ErrorLog>());
            errors.SetActive(true);
            GameObject go = Go("Backend");
            var backend = go.AddComponent<FeudBackendManager>();
            backend.targetGameType = GameTypes.Feud;
            backend.boardSquaresPreviewHolder = Add<GridLayoutGroup>();
            for (int i = 0; i < 6; i++)
            {
                GameObject tile = Go("Tile", backend.boardSquaresPreviewHolder.gameObject);
                tile.AddComponent<Button>();
                Wire(tile.AddComponent<FeudBackendPreviewButton>()).pairedQuestionIndex = i;
            }
            backend.teamInfoPanels = Many<BackendTeamManager>(2).Select(t => Wire(t)).ToArray();
            foreach (BackendTeamManager team in backend.teamInfoPanels) team.teamImage.fieldToChange = "TeamImages";
            var replace = Wire(Add<FeudBackendReplacePanel>());
            replace.questionDropDown.onValueChanged.AddListener(replace.ChangeQuestionNumber);
            replace.questionActiveToggle.onValueChanged.AddListener(replace.ToggleQuestionEnabled);
            backend.updateQuestionPanel = replace;
            Wire(backend);
            backend.mainImportButton.examplePDFName = "Feud Template.pdf";
            Set(backend.mainImportButton, "_minPageCount", 1);
            backend.missingTexture = new Texture2D(4, 4);
            return backend;
        }

        [Fact]
        public void ImportReadsEachPagesAnswersAndTheEditedOrderIsSaved()
        {
            string package = Path.Combine(Dir, "Survey-cf.gsp");
            PlayerPrefs.SetString("FileName", package);
            PlayerPrefs.SetString("currentversion", "1.0.00");
            string categories = Path.Combine(Dir, "cat.pdf");
            TestPdf.Write(categories, "1|1|0|$$Animals$$");
            FeudBackendManager backend = Editor();
            Start();
            SFB.StandaloneFileBrowser.QueueAnswer(categories);
            backend.mainImportButton.SelectPathAndInitializeBoard();
            Assert.StartsWith("Ooops... This is a Categories Question File and we were expecting one for Feud.", ErrorLog.Instance.textMessage.text);

            backend.mainImportButton.PlaceHolderPDFSelected();
            Run(() => !backend.loadingImages, 1000);
            FeudQuestionData[] questions = FeudGameData.Instance.Questions;
            Assert.Equal(new[] { 2, 3, 5 }, questions.Select(q => q.AnswerCount));
            Assert.Equal(new[] { 40, 30, 20, 10 }, questions[1].AnswerScores.Take(4));
            Assert.Equal("1", backend.feudBoardSquaresPreviews[0].questionNumberLabel.text);
            Assert.All(backend.feudBoardSquaresPreviews.Take(3), t => Assert.True(t.Done));
            Assert.False(backend.feudBoardSquaresPreviews[3].gameObject.activeSelf);

            var replace = (FeudBackendReplacePanel)backend.updateQuestionPanel;
            backend.feudBoardSquaresPreviews[2].ActivePreviewPanel();
            replace.questionDropDown.value = 0;
            replace.FinishEdit();
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.QuestionIndex));
            Assert.Equal("1", backend.feudBoardSquaresPreviews[2].questionNumberLabel.text);
            backend.feudBoardSquaresPreviews[1].ActivePreviewPanel();
            replace.questionActiveToggle.isOn = true;
            replace.FinishEdit();
            Assert.True(backend.feudBoardSquaresPreviews[1].Hidden);
            backend.UpdatePointValue(0, 1, 35);
            backend.SaveButton();

            NextScene();
            PlayerPrefs.SetInt("EditingInProgressGame", 1);
            backend = Editor();
            Start();
            Run(() => !backend.loadingImages, 1000);
            questions = FeudGameData.Instance.Questions;
            Assert.Equal(new[] { 1, 2, 0 }, questions.Select(q => q.QuestionIndex));
            Assert.False(questions[1].Active);
            Assert.Equal(35, questions[0].AnswerScores[1]);
        }
    }
}
