using System.IO;
using System.Linq;
using Soundboard;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // The soundboard in the editor and in a show, and the audio themes.
    public class SoundTests : EngineTest
    {
        static readonly string[] Letters = Enumerable.Range(0, 15).Select(i => ((char)('a' + i)).ToString()).ToArray();

        TMP_Dropdown Dropdown(params string[] options)
        {
            var dropdown = Add<TMP_Dropdown>();
            dropdown.AddOptions(options.ToList());
            return dropdown;
        }

        SoundboardBackendPanel EditorPanel()
        {
            var panel = Add<SoundboardBackendPanel>();
            panel.dimmer = Go();
            panel.player = Add<AudioSource>();
            panel.audioDropdown = Dropdown("Standard", "Humorous");
            panel.editPanel = Add<SoundboardBackendEditPanel>();
            panel.editPanel.letterDropdown = Dropdown(Letters.Select(l => l.ToUpper()).ToArray());
            panel.editPanel.loopToggle = Add<Toggle>();
            panel.editPanel.nameField = Add<TMP_InputField>();
            panel.editPanel.nameField.onEndEdit.AddListener(panel.editPanel.ChangeFileName);
            panel.editPanel.loopToggle.onValueChanged.AddListener(panel.editPanel.Toggle);
            panel.editPanel.letterDropdown.onValueChanged.AddListener(panel.editPanel.LetterDropChange);
            panel.deletePanel = Add<SoundboardBackendDeletePanel>();
            panel.buttons = Enumerable.Range(0, 15).Select(i =>
            {
                var button = Add<SoundboardBackendEntryButton>();
                button.index = i;
                button.panel = panel;
                Add<TextMeshProUGUI>(button.gameObject);
                return button;
            }).ToArray();
            return panel;
        }

        [Fact]
        public void EditorSoundboardAddsRenamesLoopsMovesDeletesAndExports()
        {
            SoundboardManager.Instance.Reset();
            SoundboardBackendPanel panel = EditorPanel();
            var letters = Add<SoundboardLetterDropdown>();
            letters.letterDropdown = panel.editPanel.letterDropdown;
            GameObject template = Go("Template", letters.letterDropdown.gameObject);
            template.SetActive(false);
            Add<TextMeshProUGUI>(Add<Toggle>(template).gameObject);
            letters.letterDropdown.template = (RectTransform)template.transform;
            Start();

            SFB.StandaloneFileBrowser.QueueAnswer(TestFiles.Wav(Path.Combine(Dir, "cheer.wav"), 1));
            panel.buttons[0].ButtonClicked();
            Assert.Equal("cheer", panel.buttons[0].thisLabel.text);
            Assert.True(panel.editPanel.gameObject.activeSelf);

            panel.editPanel.nameField.text = "Applause";
            panel.editPanel.nameField.onEndEdit.Invoke("Applause");
            panel.editPanel.loopToggle.isOn = true;
            panel.editPanel.letterDropdown.value = 3;
            Assert.Equal("BLANK", panel.buttons[0].thisLabel.text);
            Assert.Equal("Applause", panel.buttons[3].thisLabel.text);
            Assert.True(SoundboardManager.Instance.sounds[3].looped);

            letters.letterDropdown.Show();
            letters.Setup();
            Toggle[] items = letters.letterDropdown.GetComponentsInChildren<Toggle>(true).Skip(2).ToArray();
            Assert.False(items[3].interactable);
            Assert.True(items[4].interactable);

            SFB.StandaloneFileBrowser.QueueAnswer(TestFiles.Wav(Path.Combine(Dir, "boo.wav"), 1));
            panel.buttons[1].ButtonClicked();
            panel.editPanel.DeleteButton();
            Assert.True(panel.deletePanel.gameObject.activeSelf);
            panel.deletePanel.Delete();
            Assert.Null(SoundboardManager.Instance.sounds[1]);
            Assert.Equal("BLANK", panel.buttons[1].thisLabel.text);

            string board = Path.Combine(Dir, "board.sbf");
            SFB.StandaloneFileBrowser.QueueAnswer(board);
            panel.ExportButton();
            panel.ResetPanel();
            Assert.All(panel.buttons, b => Assert.Equal("BLANK", b.thisLabel.text));

            SFB.StandaloneFileBrowser.QueueAnswer(board);
            panel.ImportButton();
            Assert.Equal("Applause", panel.buttons[3].thisLabel.text);
            Assert.True(SoundboardManager.Instance.sounds[3].looped);
            Assert.Equal(1, SoundboardManager.Instance.sounds.Count(s => s != null));
            Run(() => SoundboardManager.Instance.sounds[3].thisClip != null);
            Assert.Equal(1f, SoundboardManager.Instance.sounds[3].thisClip.length, 2);
        }

        AudioManagerScript GameAudio()
        {
            GameObject go = Go("Audio");
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            var audio = go.AddComponent<AudioManagerScript>();
            audio.audioThemes = new[] { new AudioTheme(), new AudioTheme() };
            audio.buzzClip = new AudioClip[5];
            go.SetActive(true);
            return audio;
        }

        [Fact]
        public void ShowSoundboardPlaysStopsAndFadesSlots()
        {
            SoundboardManager.Instance.Reset();
            var mono = Add<ObjectStateManager>();
            AudioManagerScript audio = GameAudio();
            var panel = Add<SoundboardPlayPanel>();
            var source = Add<AudioSource>();
            Set(panel, "_audioSource", source);
            panel.buttons = Enumerable.Range(0, 15).Select(i =>
            {
                var button = Add<SoundboardPlayButton>();
                button.index = i; button.panel = panel; button.key = Letters[i];
                button.thisLabel = Add<TextMeshProUGUI>(button.gameObject);
                return button;
            }).ToArray();
            Start();
            SoundboardManager.Instance.AssignSound(0, TestFiles.Wav(Path.Combine(Dir, "drum.wav"), 1), "Drum", mono);
            SoundboardManager.Instance.AssignSound(2, TestFiles.Wav(Path.Combine(Dir, "music.wav"), 1), "Music", mono);
            SoundboardManager.Instance.sounds[2].looped = true;
            Run(() => SoundboardManager.Instance.sounds[2].thisClip != null);
            panel.RefreshNames();
            Assert.Equal("Music", panel.buttons[2].thisLabel.text);

            panel.OpenPanel();
            Assert.True(Play.StateManager.ContainsState(Play.State.Soundboard));
            panel.ClosePanel();
            Input.Press(KeyCode.RightShift, KeyCode.S);
            Engine.Frame();
            Assert.False(panel.hidden);

            audio.PlayClip(SoundboardManager.Instance.sounds[2].thisClip);
            panel.buttons[0].PlayButton();
            Assert.False(audio.player.isPlaying);
            Assert.Equal("drum", source.clip.name);
            Assert.False(Play.StateManager.ContainsState(Play.State.Soundboard));

            Input.Press(KeyCode.LeftShift, KeyCode.C);
            Engine.Frame(60);
            Assert.Equal("music", source.clip.name);
            Assert.True(source.isPlaying);
            Input.Press(KeyCode.RightShift, KeyCode.Z);
            Engine.Frame();
            Assert.False(source.isPlaying);

            panel.buttons[2].PlayButton();
            Input.Press(KeyCode.Escape);
            Engine.Frame(10);
            Assert.True(source.isPlaying);
            Assert.True(source.volume < 1);
            Engine.Frame(15);
            Assert.False(source.isPlaying);
            Assert.Equal(1, source.volume);

            string board = Path.Combine(Dir, "show.sbf");
            SoundboardManager.Instance.Export(board);
            SoundboardManager.Instance.Reset();
            panel.RefreshNames();
            SFB.StandaloneFileBrowser.QueueAnswer(board);
            panel.ImportButton();
            Assert.Equal("Drum", panel.buttons[0].thisLabel.text);
            Run(() => SoundboardManager.Instance.sounds[0].thisClip != null);
        }

        [Fact]
        public void AudioThemesListStockAndCustomTracksAndLoadTeamSounds()
        {
            var setter = Add<AudioThemeSetter>();
            Set(setter, "m_Dropdown", Add<TMP_Dropdown>());
            Set(setter, "audioPlayer", Add<AudioSource>());
            Set(setter, "stockPanel", Go());
            Set(setter, "customPanel", Go());
            Set(setter, "customTrackLabel", Add<TextMeshProUGUI>());
            var preset = Add<SoundboardBackendPanel>();
            var callout = Add<BackendCalloutSelector>();
            callout.teamIndex = 1;
            callout.label = Add<TextMeshProUGUI>();
            callout.resetButton = Add<Button>();
            callout.playButton = Add<Button>();
            Add<TextMeshProUGUI>(callout.playButton.gameObject);
            callout.player = Add<AudioSource>();
            GeneralGameData.Instance = new GeneralGameData();
            Start();
            var dropdown = (TMP_Dropdown)typeof(AudioThemeSetter).GetField("m_Dropdown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(setter);

            Assert.Equal(new[] { "1 Energetic (Default)", "2 Calm" }, dropdown.options.Select(o => o.text));
            setter.SetAudioTheme(1);
            Assert.Equal("2 Calm", GeneralGameData.Instance.audioTheme);
            setter.TestAudio(null);
            Assert.Equal("Timer_loop", ((AudioSource)typeof(AudioThemeSetter).GetField("audioPlayer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(setter)).clip.name);
            preset.SetAudioPreset((int)AudioPresetTypes.Humorous);
            Assert.Equal(AudioPresetTypes.Humorous, GeneralGameData.Instance.audioPreset);

            string track = TestFiles.Wav(Path.Combine(Dir, "own track.wav"), 2);
            SFB.StandaloneFileBrowser.QueueAnswer(track);
            setter.SetCustomAudio();
            setter.SwitchStockCustom();
            Assert.True(GeneralGameData.Instance.customAudio);
            Assert.Equal(track, GeneralGameData.Instance.customAudioPath);

            string buzz = TestFiles.Wav(Path.Combine(Dir, "horn.wav"), 0.5f);
            SFB.StandaloneFileBrowser.QueueAnswer(buzz);
            callout.SelectSoundFileButton();
            Run(() => callout.label.text == "horn");
            Assert.Equal(buzz, GeneralGameData.Instance.TeamCalloutPaths[1]);

            AudioManagerScript audio = GameAudio();
            audio.SetSaveFileSounds(audio);
            Run(() => audio.buzzClip[1] != null);
            var game = Add<StubGameplayManager>();
            game.teams = new System.Collections.Generic.List<TeamClass> { new TeamClass("A", 0), new TeamClass("B", 1) };
            GeneralGameplayManager.Instance = game;
            Play.RingInManager.TestRingIn(game.teams[1]);
            Assert.Equal("horn", audio.player.clip.name);
            Assert.True(audio.player.isPlaying);
        }
    }
}
