/*
 * Drives the show-side team widgets (score card, team edit panel, points editor and game-over
 * panel), then checks that a second display is switched on. The widgets are built by hand under
 * the test root, and their references are wired before Start activates that root, so their
 * start-up code sees them. The display test instead loads the real play scene around a copy of an
 * example package.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // Show-side team panels and the displays, driven as a game manager drives them.
    public class ShowPanelTests : EngineTest
    {
        [Fact]
        public void TeamCardsEditScoresAndPercentsAndTheWinnerIsShown()
        {
            // The card's label shows Score plus TempScore, so 120 + 30 gives the "150" asserted
            // after Start.
            var team = new TeamClass("Owls", 0) { Score = 120, TempScore = 30 };
            GameObject cardObject = Go();
            cardObject.AddComponent<Button>();
            var card = cardObject.AddComponent<TeamScoreCard>();
            card.scoreLabel = Add<TextMeshProUGUI>(); card.percentLabel = Add<TextMeshProUGUI>(); card.teamNameLabel = Add<TextMeshProUGUI>();
            // These inputs are wired by field name through Set, as is done for each field reached
            // that way below.
            Set(card, "scoreEditField", Add<TMP_InputField>());
            Set(card, "correctPercentEditField", Add<TMP_InputField>());
            var edit = Add<EditTeamValues>();
            foreach (string field in new[] { "_scoreField", "_percentField", "_nameField" }) Set(edit, field, Add<TextMeshProUGUI>());
            Set(edit, "_scoreInput", Add<TMP_InputField>());
            Set(edit, "_percentInput", Add<TMP_InputField>());
            var points = Add<EditPointsTeam>();
            points.scoreField = Add<TMP_InputField>();
            // The game-over panel is expected to start this audio manager's player, checked at the
            // end.
            var audio = Host.Scenes.Audio();
            var gameOver = Add<GameOverPanelScript>();
            gameOver.label = Add<TextMeshProUGUI>();
            card.Initialize(team);
            Start();
            Assert.Equal("150", card.scoreLabel.text);

            card.EditTeamPoints(true);
            card.ChangeTeamPoints("200");
            card.ChangeTeamCorrectPercent("40");
            card.ConfirmEdit();
            Engine.Frame();
            // The typed total is stored without the round's TempScore, 200 - 30 = 170, while the
            // label keeps showing the typed 200.
            Assert.Equal(170, team.Score);
            Assert.Equal("200", card.scoreLabel.text);
            Assert.Equal("40%", card.percentLabel.text);

            card.EditTeamPoints(true);
            card.ChangeTeamPoints("999");
            // Editing is switched off before confirming, so the typed 999 is dropped and Score
            // stays 170.
            card.EditTeamPoints(false);
            card.ConfirmEdit();
            Assert.Equal(170, team.Score);

            edit.Setup(team);
            // The edit panel prefills its percent input from the team, so it reads the 40 set
            // above.
            Assert.Equal("40", ((TMP_InputField)typeof(EditTeamValues).GetField("_percentInput", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(edit)).text);
            edit.ChangePoints("500");
            edit.OverridePercent("75");
            edit.DoneEdit();
            // The same subtraction holds here: 500 - 30 = 470, and "75" is stored as the fraction
            // 0.75.
            Assert.Equal(470, team.Score);
            Assert.Equal(0.75f, team.PercentCorrect);
            Assert.False(edit.gameObject.activeSelf);

            points.scoreField.text = "100";
            // The step is added to the field's number: 100 + (-25) gives "75".
            points.AddPointsToField(-25);
            Assert.Equal("75", points.scoreField.text);

            gameOver.SetEnding(new List<TeamClass> { team, new TeamClass("Foxes", 1) });
            // With two winners the names are joined by " & ".
            Assert.Equal("Owls & Foxes", gameOver.label.text);
            Assert.True(audio.player.isPlaying);
        }

        [Fact]
        public void SecondDisplayIsTurnedOnWhenThereIsOne()
        {
            // The finally block clears the variable again, so later tests see a single display.
            System.Environment.SetEnvironmentVariable("UNITY_DISPLAYS", "2");
            try
            {
                Show<DisplayScript>(Utility.categoriesPlaySceneName, Path.Combine(Application.streamingAssetsPath, "ExampleGames", "Categories Tutorial Game-cat.gsp"), "Show-cat.gsp");
                Engine.Frame();
                // Log collects every message through Application.logMessageReceived.
                Assert.Contains("displays connected: 2", Log);
                Assert.True(Display.displays[1].active);
                Assert.True(Object.FindObjectOfType<EnableDisplay>().isShowingSecondScreen);
            }
            finally { System.Environment.SetEnvironmentVariable("UNITY_DISPLAYS", null); }
        }
    }
}
