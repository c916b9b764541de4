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
        RadioButtons Radio()
        {
            var radio = Add<RadioButtons>();
            radio.Toggles = new System.Collections.Generic.List<Toggle> { Add<Toggle>(), Add<Toggle>() };
            return radio;
        }

        static void CustomTheme(string name, int images)
        {
            string folder = Path.Combine(Utility.GetCustomThemePath() + "Categories", name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "info.csv"), name + " Night\n");
            for (int i = 0; i < images; i++) TestFiles.Png(Path.Combine(folder, i.ToString("00") + ".png"));
        }

        [Fact]
        public void VisualThemesListBuiltInAndCustomThemesAndStoreTheChoice()
        {
            CustomTheme("Neon", 35);
            CustomTheme("Broken", 3);
            GameObject backendObject = Go();
            backendObject.SetActive(false);
            var backend = backendObject.AddComponent<Categories.JeoBackendManager>();
            backend.targetGameType = GameTypes.Jeopardy;
            Backend.BackendManager.Instance = backend;
            Add<Backend.ObjectStateManagerBackend>();

            GameObject prefabObject = Prefab("Theme Button");
            var prefab = prefabObject.AddComponent<ThemeSelectorButton>();
            prefab.thumbnailImage = Add<Image>(prefabObject);
            prefab.nameLabel = Add<TextMeshProUGUI>(prefabObject);
            Set(prefab, "_selectedBorder", Add<Image>(prefabObject));
            var panel = Add<VisualThemeSelectorPanel>();
            Set(panel, "sourceToggleGroup", Radio());
            Set(panel, "themeButtonPrefab", prefab);
            Set(panel, "_customButtonPanel", (RectTransform)Go("Custom", panel.gameObject).transform);
            Set(panel, "_builtInButtonPanel", (RectTransform)Go("Built-in", panel.gameObject).transform);
            panel.themeFolderNames = new[] { "Classic" };
            var thumbnail = Add<BackendThemeSetter>();
            thumbnail.parentThemeFolder = "Visual Themes/Categories";
            thumbnail.themeFolderNames = new[] { "Classic" };
            var display = Add<Image>();
            Set(thumbnail, "thumbnailDisplay", display);
            Start();
            panel.Initialize(panel);
            Engine.Frame(5);

            var buttons = panel.GetComponentsInChildren<ThemeSelectorButton>(true).Where(b => b.gameObject.activeSelf).OrderBy(b => b.nameLabel.text).ToList();
            Assert.Equal(new[] { "Classic", "Neon Night" }, buttons.Select(b => b.nameLabel.text.Trim()));
            Assert.Contains("Error: Error with custom theme", Log);
            Assert.Equal("01 Thumbnail", display.sprite.name);

            buttons[1].EditModeThemeButtonClicked();
            Assert.True(GeneralGameData.Instance.customVisualTheme);
            Assert.Equal("Neon", GeneralGameData.Instance.customVisualThemeName);
            buttons[0].EditModeThemeButtonClicked();
            Assert.False(GeneralGameData.Instance.customVisualTheme);
            Assert.Equal(0, GeneralGameData.Instance.themeIndex);
        }

        [Fact]
        public void TitleImageAndTeamLogoAreChosenAndReset()
        {
            GameObject title = Go();
            title.SetActive(false);
            title.AddComponent<Image>();
            var titleImage = title.AddComponent<ChangeBackendImageScript>();
            titleImage.fieldToChange = "TitleImage";
            titleImage.resetImageButton = Add<Button>();
            GameObject logo = Go();
            logo.SetActive(false);
            logo.AddComponent<Image>();
            var teamLogo = logo.AddComponent<ChangeBackendImageScript>();
            teamLogo.fieldToChange = "TeamImages";
            teamLogo.indexNumber = 2;
            Start();
            title.SetActive(true);
            logo.SetActive(true);

            string picture = TestFiles.Png(Path.Combine(Dir, "stage.png"));
            SFB.StandaloneFileBrowser.QueueAnswer(picture);
            titleImage.ChangeImage();
            SFB.StandaloneFileBrowser.QueueAnswer(picture);
            teamLogo.ChangeImage();
            Run(() => title.GetComponent<Image>().sprite != null && logo.GetComponent<Image>().sprite != null);
            Assert.Equal(picture, GeneralGameData.Instance.TitleImage);
            Assert.Equal(picture, GeneralGameData.Instance.TeamImages[2]);
            Assert.True(titleImage.resetImageButton.interactable);

            titleImage.ResetImage();
            Engine.Frame(2);
            Assert.Null(GeneralGameData.Instance.TitleImage);
            Assert.False(titleImage.resetImageButton.interactable);
        }

        [Fact]
        public void TeamsPlayersKeysScoringAndRoomNameAreStored()
        {
            var teams = Add<TeamPanelScript>();
            teams.numberOfTeamsSelector = Add<TMP_Dropdown>();
            teams.numberOfTeamsSelector.AddOptions(new System.Collections.Generic.List<string> { "0", "1", "2", "3", "4", "5" });
            teams.logoModeDropdown = Add<TMP_Dropdown>();
            teams.teamFieldsHeaders = new[] { Go(), Go() };
            teams.teamInfoPanels = Enumerable.Range(0, 5).Select(i =>
            {
                var team = Add<BackendTeamManager>();
                Set(team, "_teamColorButton", Add<Image>(team.gameObject));
                Set(team, "_colorOutline", Add<Image>(team.gameObject));
                team.teamNameField = Add<TMP_InputField>(team.gameObject);
                team.teamImage = Add<ChangeBackendImageScript>(team.gameObject);
                team.teamImage.fieldToChange = "TeamImages";
                return team;
            }).ToArray();
            teams.numberOfTeamsSelector.onValueChanged.AddListener(teams.ChangeNumberOfTeams);
            var colors = Add<SetupColorPicker>();
            colors.teamPanel = teams;
            colors.picker = Add<ColorPicker>();
            Add<Backend.ObjectStateManagerBackend>();

            var ringIns = Add<BackendRingInPanelScript>();
            ringIns.ringInInputFields = Enumerable.Range(0, 5).Select(i =>
            {
                var field = Add<TeamRingInInputFieldScript>();
                field._ringInField = Add<TMP_InputField>(field.gameObject);
                field._teamNameField = Add<TextMeshProUGUI>(field.gameObject);
                return field;
            }).ToArray();
            ringIns.playerRingIns = Add<PlayerTeamRingInPanelScript>();
            ringIns.playerRingIns.playerRingInPanels = Enumerable.Range(0, 4).Select(i =>
            {
                var player = Add<PlayerRingInPanelScript>();
                player.nameField = Add<TMP_InputField>(player.gameObject);
                player.buzzerField = Add<TMP_InputField>(player.gameObject);
                return player;
            }).ToArray();
            var scoring = Add<ScoringModeSelector>();
            Set(scoring, "dropdownSelctor", Add<TMP_Dropdown>());
            var roomName = Add<SetRoomName>();
            Set(roomName, "roomNameInput", Add<TMP_InputField>());
            PlayerPrefs.SetString("FileName", "/games/Friday Quiz-cat.gsp");
            Start();

            Assert.Equal("Friday Quiz-cat", ((TMP_InputField)typeof(SetRoomName).GetField("roomNameInput", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(roomName)).text);
            roomName.SetDisplayName("Friday Night");
            Assert.Equal("Friday Night", GeneralGameData.Instance.displayName);

            teams.numberOfTeamsSelector.value = 3;
            Assert.Equal(3, GeneralGameData.Instance.numberOfTeams);
            Assert.False(teams.teamInfoPanels[3].gameObject.activeSelf);
            teams.numberOfTeamsSelector.value = 0;
            Assert.False(GeneralGameData.Instance.teamsEnabled);
            teams.numberOfTeamsSelector.value = 2;
            teams.teamInfoPanels[1].ChangeTeamName("Owls");
            Assert.Equal("Owls", GeneralGameData.Instance.teamNames[1]);
            colors.SetPicker(1);
            colors.picker.CurrentColor = Color.blue;
            colors.SetPicker(-1);
            Assert.Equal(Color.blue, GeneralGameData.Instance.TeamColors[1]);

            ringIns.UpdateFieldText();
            ringIns.ringInInputFields[1].ChangeTeamRingIn("1");
            Assert.Equal("1", GeneralGameData.Instance.teamBuzzers[1]);
            Assert.Equal("?", GeneralGameData.Instance.teamBuzzers[0]);
            Assert.Equal("?", ringIns.ringInInputFields[0]._ringInField.text);

            ringIns.SetTeamEditMode(false);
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

            scoring.SetScoringMode((int)ScoringMode.Speed);
            Assert.Equal(ScoringMode.Speed, GeneralGameData.Instance.scoringMode);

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
            BackendTimerScript Timer(TimerTypes type)
            {
                GameObject go = Go();
                go.SetActive(false);
                var dropdown = go.AddComponent<TMP_Dropdown>();
                dropdown.AddOptions(new System.Collections.Generic.List<string> { "5 Seconds", "10 Seconds", "20 Seconds", "Manual" });
                var timer = go.AddComponent<BackendTimerScript>();
                timer.thisTimerType = type;
                dropdown.onValueChanged.AddListener(timer.TimeChanged);
                go.SetActive(true);
                return timer;
            }
            Start();
            BackendTimerScript read = Timer(TimerTypes.Read), ring = Timer(TimerTypes.Ring), answer = Timer(TimerTypes.Answer);
            Assert.Equal(0, read.thisDropDown.value);
            Assert.Equal(1, ring.thisDropDown.value);

            answer.thisDropDown.value = 2;
            ring.thisDropDown.value = 3;
            Assert.Equal(20, GeneralGameData.Instance.Timers[(int)TimerTypes.Answer]);
            Assert.Equal(-1, GeneralGameData.Instance.Timers[(int)TimerTypes.Ring]);

            GeneralGameData.Instance.Timers[(int)TimerTypes.Read] = 10;
            read.gameObject.SetActive(false);
            read.gameObject.SetActive(true);
            Assert.Equal(1, read.thisDropDown.value);
        }
    }
}
