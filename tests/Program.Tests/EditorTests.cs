/*
 * Loads the editor scenes and drives their panels through the same methods and UI events a user
 * triggers. Each test checks that the choice lands in GeneralGameData.Instance. Custom themes are
 * written to disk first so the theme selector has something to list. File pickers are answered
 * ahead with QueueAnswer, and Engine.Frame or Run let image-loading coroutines finish. One test
 * saves and reloads a package to show that the team, key, scoring and room settings survive the
 * round trip.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // The editor services every game type shares: visual themes and images, teams, ring-in keys,
    // scoring, room name and timers.
    public class EditorTests : EngineTest
    {
        /// <summary>
        /// Writes a custom Categories theme folder with info.csv naming it "&lt;name&gt; Night" and
        /// numbered images, the last with an upper-case .PNG extension. It then overwrites 01.png
        /// with an 8x8 texture. For images = 3 that gives 00.png, 01.png and 02.PNG.
        /// </summary>
        static void CustomTheme(string name, int images)
        {
            string folder = Path.Combine(Utility.GetCustomThemePath() + "Categories", name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "info.csv"), name + " Night\n");
            for (int i = 0; i < images; i++) TestFiles.Png(Path.Combine(folder, i.ToString("00") + (i == images - 1 ? ".PNG" : ".png")));
            File.WriteAllBytes(Path.Combine(folder, "01.png"), new Texture2D(8, 8).EncodeToPNG());
        }

        [Fact]
        public void VisualThemesListBuiltInAndCustomThemesAndStoreTheChoice()
        {
            // Neon with 35 images is expected to list as Neon Night. Broken with 3 images is
            // expected to log a custom theme error and get no active button.
            CustomTheme("Neon", 35);
            CustomTheme("Broken", 3);
            Load<Categories.JeoBackendManager>(Utility.categoriesBackendSceneName);
            GameObject.Find("VisualsButton").GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Engine.Frame(6);
            var panel = Object.FindObjectOfType<VisualThemeSelectorPanel>();
            var display = Field<Image>(Object.FindObjectOfType<BackendThemeSetter>(), "thumbnailDisplay");

            // Only active buttons count, sorted by label, so index 0 is Classic and index 1 is
            // Neon Night.
            var buttons = panel.GetComponentsInChildren<ThemeSelectorButton>(true).Where(b => b.gameObject.activeSelf).OrderBy(b => b.nameLabel.text).ToList();
            Assert.Equal(new[] { "Classic", "Neon Night" }, buttons.Select(b => b.nameLabel.text.Trim()));
            Assert.Contains("Error: Error with custom theme", Log);
            // The backend thumbnail starts as "01 Thumbnail". Neon's button shows the 8x8 image
            // written over 01.png, hence a width of 8.
            Assert.Equal("01 Thumbnail", display.sprite.name);
            Assert.Equal(8, buttons[1].thumbnailImage.sprite.texture.width);

            // Choosing Neon stores the folder name, not the display name. After a frame the picker
            // thumbnail shares the button's sprite. Choosing Classic clears the custom flag and
            // selects theme index 0.
            buttons[1].EditModeThemeButtonClicked();
            Assert.True(GeneralGameData.Instance.customVisualTheme);
            Assert.Equal("Neon", GeneralGameData.Instance.customVisualThemeName);
            Engine.Frame();
            Assert.Same(buttons[1].thumbnailImage.sprite, GameObject.Find("ThemePickerThumbnail").GetComponent<Image>().sprite);
            buttons[0].EditModeThemeButtonClicked();
            Assert.False(GeneralGameData.Instance.customVisualTheme);
            Assert.Equal(0, GeneralGameData.Instance.themeIndex);
        }

        [Fact]
        public void TitleImageAndTeamLogoAreChosenAndReset()
        {
            Load<Categories.JeoBackendManager>(Utility.categoriesBackendSceneName);
            // Logo mode 1 sets customTeamLogo before a team logo is picked.
            Object.FindObjectOfType<TeamPanelScript>().logoModeDropdown.value = 1;
            Assert.True(GeneralGameData.Instance.customTeamLogo);
            var images = Object.FindObjectsOfType<ChangeBackendImageScript>();
            ChangeBackendImageScript titleImage = images.Single(i => i.name == "TitleImage"), teamLogo = images.Single(i => i.name == "TeamLogo3");
            GameObject title = titleImage.gameObject, logo = teamLogo.gameObject;

            string picture = TestFiles.Png(Path.Combine(Dir, "stage.png"));
            // Each ChangeImage takes one queued answer, so the same picture is queued twice.
            // TeamLogo3 stores into TeamImages[2].
            SFB.StandaloneFileBrowser.QueueAnswer(picture);
            titleImage.ChangeImage();
            SFB.StandaloneFileBrowser.QueueAnswer(picture);
            teamLogo.ChangeImage();
            Run(() => title.GetComponent<Image>().sprite != null && logo.GetComponent<Image>().sprite != null);
            Assert.Equal(picture, GeneralGameData.Instance.TitleImage);
            Assert.Equal(picture, GeneralGameData.Instance.TeamImages[2]);
            Assert.True(titleImage.resetImageButton.interactable);

            // ResetImage clears TitleImage and, after the frames that follow, leaves the reset
            // button disabled.
            titleImage.ResetImage();
            Engine.Frame(2);
            Assert.Null(GeneralGameData.Instance.TitleImage);
            Assert.False(titleImage.resetImageButton.interactable);
        }

        [Fact]
        public void TeamsPlayersKeysScoringAndRoomNameAreStored()
        {
            // The room name field starts as the package file name without its extension:
            // /games/Friday Quiz-cat.gsp gives Friday Quiz-cat.
            PlayerPrefs.SetString("FileName", "/games/Friday Quiz-cat.gsp");
            Load<AllPlay.AllPlayBackendManager>(Utility.allPlayBackendSceneName);
            var teams = Object.FindObjectOfType<TeamPanelScript>();
            var colors = Object.FindObjectOfType<SetupColorPicker>();
            var ringIns = Object.FindObjectOfType<BackendRingInPanelScript>();
            var scoring = Object.FindObjectOfType<ScoringModeSelector>();
            var roomName = Object.FindObjectOfType<SetRoomName>();

            Assert.Equal("Friday Quiz-cat", ((TMP_InputField)typeof(SetRoomName).GetField("roomNameInput", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(roomName)).text);
            roomName.SetDisplayName("Friday Night");
            Assert.Equal("Friday Night", GeneralGameData.Instance.displayName);

            // Selector value 3 means three teams, leaving the fourth info panel hidden; value 0
            // turns teams off.
            teams.numberOfTeamsSelector.value = 3;
            Assert.Equal(3, GeneralGameData.Instance.numberOfTeams);
            Assert.False(teams.teamInfoPanels[3].gameObject.activeSelf);
            teams.numberOfTeamsSelector.value = 0;
            Assert.False(GeneralGameData.Instance.teamsEnabled);
            teams.numberOfTeamsSelector.value = 2;
            teams.teamInfoPanels[1].ChangeTeamName("Owls");
            Assert.Equal("Owls", GeneralGameData.Instance.teamNames[1]);
            // The picker edits the team chosen by SetPicker(1). Only after SetPicker(-1) is blue
            // expected in TeamColors[1].
            colors.SetPicker(1);
            colors.picker.CurrentColor = Color.blue;
            colors.SetPicker(-1);
            Assert.Equal(Color.blue, GeneralGameData.Instance.TeamColors[1]);

            // Team keys not set show as "?" in data and field. Entering 1 in the second field
            // stores it at index 1.
            ringIns.UpdateFieldText();
            ringIns.ringInInputFields[1].ChangeTeamRingIn("1");
            Assert.Equal("1", GeneralGameData.Instance.teamBuzzers[1]);
            Assert.Equal("?", GeneralGameData.Instance.teamBuzzers[0]);
            Assert.Equal("?", ringIns.ringInInputFields[0]._ringInField.text);

            var ringInMode = GameObject.Find("RingInMode").GetComponent<TMP_Dropdown>();
            // Ring-in mode 1 clears teamRingInActive. Player panels 2 and 3 both enter q; the test
            // expects panel 3 to keep it and panel 2 to fall back to "?".
            ringInMode.value = 1;
            Assert.False(GeneralGameData.Instance.teamRingInActive);
            ringIns.playerRingIns.playerRingInPanels[2].buzzerField.text = "q";
            ringIns.playerRingIns.playerRingInPanels[2].buzzerField.onEndEdit.Invoke("q");
            ringIns.playerRingIns.playerRingInPanels[3].buzzerField.text = "q";
            ringIns.playerRingIns.playerRingInPanels[3].buzzerField.onEndEdit.Invoke("q");
            ringIns.playerRingIns.playerRingInPanels[3].nameField.text = "Zoe";
            ringIns.playerRingIns.playerRingInPanels[3].nameField.onEndEdit.Invoke("Zoe");
            Assert.Equal("q", GeneralGameData.Instance.playerBuzzers[0, 3]);
            Assert.Equal("?", GeneralGameData.Instance.playerBuzzers[0, 2]);
            Assert.Equal("Zoe", GeneralGameData.Instance.playerNames[0, 3]);

            // Re-enabling the dropdown reads teamRingInActive back, so setting it true shows mode
            // 0 again.
            GeneralGameData.Instance.teamRingInActive = true;
            ringInMode.gameObject.SetActive(false);
            ringInMode.gameObject.SetActive(true);
            Assert.Equal(0, ringInMode.value);
            scoring.SetScoringMode((int)ScoringMode.Speed);
            Assert.Equal(ScoringMode.Speed, GeneralGameData.Instance.scoringMode);

            // Save and reload into a fresh instance; every value set above must come back from the
            // package.
            string package = Path.Combine(Dir, "Teams-cat.gsp");
            PlayerPrefs.SetString("currentversion", "1.0.00");
            PlayerPrefs.SetString("FileName", package);
            TestPdf.Write(Path.Combine(Dir, "q.pdf"), "1|1|0");
            GeneralGameData.Instance.pdfFilePath = Path.Combine(Dir, "q.pdf");
            GeneralGameData.Instance.Save();
            GeneralGameData.Instance = new GeneralGameData();
            GeneralGameData.Instance.Load(package, scoring);
            Assert.Equal("Owls", GeneralGameData.Instance.teamNames[1]);
            Assert.Equal(2, GeneralGameData.Instance.numberOfTeams);
            Assert.Equal(Color.blue, GeneralGameData.Instance.TeamColors[1]);
            Assert.Equal("q", GeneralGameData.Instance.playerBuzzers[0, 3]);
            Assert.Equal(ScoringMode.Speed, GeneralGameData.Instance.scoringMode);
            Assert.Equal("Friday Night", GeneralGameData.Instance.displayName);
        }

        [Fact]
        public void TimersAreReadFromAndStoredInTheGameData()
        {
            Load<Categories.JeoBackendManager>(Utility.categoriesBackendSceneName);
            var timers = Object.FindObjectsOfType<BackendTimerScript>();
            BackendTimerScript read = timers[0], ring = timers[1], answer = timers[2];
            // The read timer starts on the Manual option and the ring timer on option 1.
            Assert.Equal("Manual", read.thisDropDown.options[read.thisDropDown.value].text);
            Assert.Equal(1, ring.thisDropDown.value);

            // Answer option 2 stores 20 and ring option 3 stores -1 in the Timers array.
            answer.thisDropDown.value = 2;
            ring.thisDropDown.value = 3;
            Assert.Equal(20, GeneralGameData.Instance.Timers[(int)TimerTypes.Answer]);
            Assert.Equal(-1, GeneralGameData.Instance.Timers[(int)TimerTypes.Ring]);

            // Setting the read timer to 10 in the data and re-enabling its object makes the
            // dropdown show option 1, so enabling reads the stored value back.
            GeneralGameData.Instance.Timers[(int)TimerTypes.Read] = 10;
            read.gameObject.SetActive(false);
            read.gameObject.SetActive(true);
            Assert.Equal(1, read.thisDropDown.value);
        }
    }
}
