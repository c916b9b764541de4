/*
 * Exercises the soundboard twice, first in the editor's backend panel and then on the show's play
 * panel with its keyboard shortcuts and fades, and finally checks the audio theme settings and
 * team callouts. File dialogs are answered by queuing a path before the click that opens them.
 * Clips load over several frames, so Run waits for them before lengths or names are checked.
 * Export and import are checked as round trips in both scenes.
 */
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

        [Fact]
        public void EditorSoundboardAddsRenamesLoopsMovesDeletesAndExports()
        {
            var panel = Load<SoundboardBackendPanel>(Utility.categoriesBackendSceneName);
            var letters = panel.editPanel.letterDropdown.GetComponent<SoundboardLetterDropdown>();

            // The queued WAV is one second long, and clicking slot 0 (A) names the sound after the
            // file name without its extension.
            SFB.StandaloneFileBrowser.QueueAnswer(TestFiles.Wav(Path.Combine(Dir, "cheer.wav"), 1));
            panel.buttons[0].ButtonClicked();
            Assert.Equal("cheer", Host.Program.Shown(GameObject.Find("SoundA")));
            Assert.True(panel.editPanel.gameObject.activeSelf);

            panel.editPanel.nameField.text = "Applause";
            panel.editPanel.nameField.onEndEdit.Invoke("Applause");
            panel.editPanel.loopToggle.isOn = true;
            // Picking letter 3 moves the sound: slot 0 goes back to "BLANK", slot 3 takes the
            // name, and the loop flag moves with it.
            panel.editPanel.letterDropdown.value = 3;
            Assert.Equal("BLANK", panel.buttons[0].thisLabel.text);
            Assert.Equal("Applause", panel.buttons[3].thisLabel.text);
            Assert.True(SoundboardManager.Instance.sounds[3].looped);

            letters.letterDropdown.Show();
            letters.Setup();
            // Once the first two toggles are skipped, the items line up with the slots as these
            // checks expect: slot 3, now taken, can't be picked, while slot 4 can.
            Toggle[] items = letters.letterDropdown.GetComponentsInChildren<Toggle>(true).Skip(2).ToArray();
            Assert.False(items[3].interactable);
            Assert.True(items[4].interactable);

            Directory.CreateDirectory(Path.Combine(Dir, "other"));
            // This file has the same name but lies in another folder and lasts two seconds, so
            // lengths of 2 and 1 show that slots 1 and 3 hold different clips.
            SFB.StandaloneFileBrowser.QueueAnswer(TestFiles.Wav(Path.Combine(Dir, "other", "cheer.wav"), 2));
            panel.buttons[1].ButtonClicked();
            Run(() => SoundboardManager.Instance.sounds[1].thisClip != null && SoundboardManager.Instance.sounds[3].thisClip != null);
            Assert.Equal(2f, SoundboardManager.Instance.sounds[1].thisClip.length, 2);
            Assert.Equal(1f, SoundboardManager.Instance.sounds[3].thisClip.length, 2);
            // The edit panel is now on slot 1, so confirming the delete empties that slot and
            // blanks its button.
            panel.editPanel.DeleteButton();
            Assert.True(panel.deletePanel.gameObject.activeSelf);
            panel.deletePanel.Delete();
            Assert.Null(SoundboardManager.Instance.sounds[1]);
            Assert.Equal("BLANK", panel.buttons[1].thisLabel.text);

            string board = Path.Combine(Dir, "board.sbf");
            SFB.StandaloneFileBrowser.QueueAnswer(board);
            panel.ExportButton();
            // The export goes to the queued path before the reset blanks every button, and the
            // import below reads that same file back.
            panel.ResetPanel();
            Assert.All(panel.buttons, b => Assert.Equal("BLANK", b.thisLabel.text));

            SFB.StandaloneFileBrowser.QueueAnswer(TestFiles.ForeignPackage(Path.Combine(Dir, "foreign.sbf"), "soundboardManager.gd"));
            // The package's data file holds an ArrayList of strings instead of soundboard data, so
            // importing it throws SerializationException.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(panel.ImportButton);
            SFB.StandaloneFileBrowser.QueueAnswer(board);
            panel.ImportButton();
            // Only slot 3 comes back, with its name, its loop flag and its one-second clip.
            Assert.Equal("Applause", panel.buttons[3].thisLabel.text);
            Assert.True(SoundboardManager.Instance.sounds[3].looped);
            Assert.Equal(1, SoundboardManager.Instance.sounds.Count(s => s != null));
            Run(() => SoundboardManager.Instance.sounds[3].thisClip != null);
            Assert.Equal(1f, SoundboardManager.Instance.sounds[3].thisClip.length, 2);
        }

        [Fact]
        public void ShowSoundboardPlaysStopsAndFadesSlots()
        {
            // The play scene is loaded around a copy of the example package.
            var panel = Show<SoundboardPlayPanel>(Utility.categoriesPlaySceneName, Path.Combine(Application.streamingAssetsPath, "ExampleGames", "Categories Tutorial Game-cat.gsp"), "Show-cat.gsp");
            var source = Field<AudioSource>(panel, "_audioSource");
            AudioManagerScript audio = AudioManagerScript.Instance;
            MonoBehaviour mono = panel;
            Engine.Frame(3);
            SoundboardManager.Instance.AssignSound(0, TestFiles.Wav(Path.Combine(Dir, "drum.wav"), 1), "Drum", mono);
            SoundboardManager.Instance.AssignSound(2, TestFiles.Wav(Path.Combine(Dir, "music.wav"), 1), "Music", mono);
            SoundboardManager.Instance.sounds[2].looped = true;
            Run(() => SoundboardManager.Instance.sounds[2].thisClip != null);
            panel.RefreshNames();
            // Slot 2 belongs to the button object named SoundC.
            Assert.Equal("Music", Host.Program.Shown(GameObject.Find("SoundC")));

            panel.OpenPanel();
            Assert.True(Play.StateManager.ContainsState(Play.State.Soundboard));
            panel.ClosePanel();
            Input.Press(KeyCode.RightShift, KeyCode.S);
            Engine.Frame();
            // After ClosePanel, RightShift+S brings the panel back, so it is not hidden.
            Assert.False(panel.hidden);

            audio.PlayClip(SoundboardManager.Instance.sounds[2].thisClip);
            panel.buttons[0].PlayButton();
            // Playing a slot stops the audio manager's player, plays on the panel's own source,
            // and leaves the soundboard state.
            Assert.False(audio.player.isPlaying);
            Assert.Equal("drum", source.clip.name);
            Assert.False(Play.StateManager.ContainsState(Play.State.Soundboard));

            // LeftShift+C plays slot C, the looped "music", and RightShift+Z stops it.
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
            // Escape fades the sound out: after 10 frames it still plays at a lower volume, after
            // 15 more it has stopped and the volume is back at 1.
            Assert.True(source.volume < 1);
            Engine.Frame(15);
            Assert.False(source.isPlaying);
            Assert.Equal(1, source.volume);
            panel.buttons[2].PlayButton();
            Input.Press(KeyCode.Escape);
            Engine.Frame(10);
            panel.buttons[0].PlayButton();
            // Starting another slot during a fade restores full volume at once.
            Assert.Equal(1, source.volume);
            Input.Press(KeyCode.Escape);
            Engine.Frame(5);
            // A second Escape during a fade still leaves the volume at 1 after 40 frames.
            Input.Press(KeyCode.Escape);
            Engine.Frame(40);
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
            var setter = Load<AudioThemeSetter>(Utility.categoriesBackendSceneName);
            var preset = Object.FindObjectOfType<SoundboardBackendPanel>();
            var callout = Object.FindObjectsOfType<BackendCalloutSelector>().Single(c => c.teamIndex == 1);
            // The private dropdown field is read by reflection.
            var dropdown = (TMP_Dropdown)typeof(AudioThemeSetter).GetField("m_Dropdown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(setter);

            // The stock themes are listed with a number prefix, and choosing index 1 stores the
            // text "2 Calm".
            Assert.Equal(new[] { "1 Energetic (Default)", "2 Calm" }, dropdown.options.Select(o => o.text));
            setter.SetAudioTheme(1);
            Assert.Equal("2 Calm", GeneralGameData.Instance.audioTheme);
            setter.TestAudio(null);
            // The test plays the chosen theme's "Timer_loop" clip on the setter's own player.
            Assert.Equal("Timer_loop", ((AudioSource)typeof(AudioThemeSetter).GetField("audioPlayer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(setter)).clip.name);
            var player = Field<AudioSource>(setter, "audioPlayer");
            dropdown.Show();
            Engine.Frame();
            var calm = GameObject.Find("Item 1: 2 Calm").GetComponent<DropdownRolloverAudioPreview>();
            ((UnityEngine.EventSystems.IPointerEnterHandler)calm).OnPointerEnter(null);
            Assert.True(player.isPlaying);
            calm.OnPointerExit(null);
            Assert.False(player.isPlaying);
            preset.SetAudioPreset((int)AudioPresetTypes.Humorous);
            Assert.Equal(AudioPresetTypes.Humorous, GeneralGameData.Instance.audioPreset);

            string track = TestFiles.Wav(Path.Combine(Dir, "own track.wav"), 2);
            SFB.StandaloneFileBrowser.QueueAnswer(track);
            // SetCustomAudio takes the queued path, and the switch then turns customAudio on.
            setter.SetCustomAudio();
            setter.SwitchStockCustom();
            Assert.True(GeneralGameData.Instance.customAudio);
            Assert.Equal(track, GeneralGameData.Instance.customAudioPath);

            string buzz = TestFiles.Wav(Path.Combine(Dir, "horn.wav"), 0.5f);
            SFB.StandaloneFileBrowser.QueueAnswer(buzz);
            callout.SelectSoundFileButton();
            // Team 1's callout label becomes the file name once the sound has loaded.
            Run(() => callout.label.text == "horn");
            Assert.Equal(buzz, GeneralGameData.Instance.TeamCalloutPaths[1]);

            GameObject show = Go("Show");
            // Because the audio manager is built under an inactive object, its start-up waits
            // until the object is activated.
            show.SetActive(false);
            AudioManagerScript audio = Host.Scenes.Audio(show);
            show.SetActive(true);
            // Loading the save file's sounds puts team 1's callout into buzzClip[1].
            audio.SetSaveFileSounds(audio);
            Run(() => audio.buzzClip[1].name == "horn");
            var game = Add<StubGameplayManager>();
            game.teams = new System.Collections.Generic.List<TeamClass> { new TeamClass("A", 0), new TeamClass("B", 1) };
            // Ring-in reaches GeneralGameplayManager.Instance, so the stub stands in for it.
            GeneralGameplayManager.Instance = game;
            // Ringing in the team at index 1 plays its "horn" callout on the audio manager's
            // player.
            Play.RingInManager.TestRingIn(game.teams[1]);
            Assert.Equal("horn", audio.player.clip.name);
            Assert.True(audio.player.isPlaying);
        }
    }
}
