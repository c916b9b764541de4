/*
 * Backend editor for the soundboard slots. Clicking an entry button opens the edit dialog for an
 * occupied slot, or a file browser that copies a chosen audio file into an empty slot. The import
 * and export buttons exchange the whole board with .sbf files through SoundboardManager. The panel
 * also owns the shared dimmer, preview AudioSource, edit and delete dialogs, and the button array
 * whose positions match the slot indices.
 */
using UnityEngine;
using TMPro;
using SFB;
using System.IO;

namespace Soundboard
{
    public class SoundboardBackendPanel : MonoBehaviour
    {
        private string _defaultName = "SoundBoard";
        private string _soundboardExtension = "sbf";

        public SoundboardBackendEntryButton[] buttons;
        public SoundboardBackendEditPanel editPanel;
        public SoundboardBackendDeletePanel deletePanel;
        public GameObject dimmer;
        public AudioSource player;
        public TMP_Dropdown audioDropdown;

        private bool initialized;

        public void Start() {
            if (!initialized)
                Initialize();
        }

        /// <summary>
        /// Unity calls Awake before Start, so the labels come from the current SoundboardManager
        /// before Initialize hides the dialogs.
        /// </summary>
        public void Awake() {
            RefreshNames();
        }

        /// <summary>
        /// The initialized flag makes this run only once, whether Start calls it or something calls
        /// it earlier. It passes this panel into both dialogs so that their mainPanel is set before
        /// either dialog is opened.
        /// </summary>
        public void Initialize() {
            if (initialized)
                return;

            editPanel.Deactivate(this);
            deletePanel.Deactivate(this);
            dimmer.SetActive(false);
            foreach (var button in buttons) {
                button.Initialize();
            }
            initialized = true;
        }

        /// <summary>
        /// Each time the panel is shown, the dropdown is synced from the stored preset. The cast
        /// relies on the enum values matching the dropdown option order; SetAudioPreset converts
        /// back the same way.
        /// </summary>
        public void OnEnable() {
            audioDropdown.value = (int)GeneralGameData.Instance.audioPreset;
        }

        public void EntryButtonClicked(SoundboardBackendEntryButton thisButton) {
            int i = thisButton.index;

            dimmer.SetActive(true);
            // An occupied slot opens straight into the edit dialog. Only an empty slot reaches the
            // file browser below.
            if (SoundboardManager.Instance.sounds[i] != null) {
                editPanel.SetupPanel(i, this);
                return;
            }

            //open file browser and choose an entry
            string paneltitle = "Select Audio File";
            string defaultPath = SavedPathsHandler.GetAudioPath();
            SFB.ExtensionFilter[] filters = Utility.AudioFileFilter();
            string path = "";

            string[] paths = StandaloneFileBrowser.OpenFilePanel(paneltitle, defaultPath, filters, false);
            if (paths.Length != 0) {
                path = paths[0];
            }

            // When the browser is cancelled or returns nothing, path stays empty. The dimmer set
            // above is then turned off, so the screen is not left dimmed.
            if (string.IsNullOrEmpty(path)) {
                dimmer.SetActive(false);
                return;
            }

            //save path
            SavedPathsHandler.SetAudioPath(Path.GetDirectoryName(path));
            

            //set audio clip
            string displayName = Path.GetFileNameWithoutExtension(path);
            // AssignSound copies the file into the manager's temp folder and starts loading the
            // clip asynchronously. This panel is passed in to run the coroutine.
            SoundboardManager.Instance.AssignSound(i, path, displayName, this);

            //add button label
            buttons[i].thisLabel.text = displayName;
            buttons[i].thisLabel.color = Color.black;

            editPanel.SetupPanel(i, this);
        }

        public void ImportButton() {
            string panelTitle = "Select sound board file";
            string defaultPath = SavedPathsHandler.GetProjectFolder();
            string path = "";
            string[] paths = StandaloneFileBrowser.OpenFilePanel(panelTitle, defaultPath, _soundboardExtension, false);
            if (paths.Length != 0) {
                path = paths[0];
            }
            if (string.IsNullOrEmpty(path)) {
                return;
            }
            // Import replaces SoundboardManager.Instance, so the next two calls read the new
            // instance. MakeSoundFiles is needed because clips are not serialized and must be
            // reloaded from the unpacked files.
            SoundboardManager.Instance.Import(path);
            RefreshNames();
            SoundboardManager.Instance.MakeSoundFiles(this);
        }

        public void ExportButton() {
            string paneltitle = "Export sound board as...";
            string defaultPath = SavedPathsHandler.GetProjectFolder();
            // A null or empty result means the save dialog was cancelled, and nothing is exported.
            var path = StandaloneFileBrowser.SaveFilePanel(paneltitle, defaultPath, _defaultName, _soundboardExtension);

            if (string.IsNullOrEmpty(path))
                return;

            SoundboardManager.Instance.Export(path);
        }

        public void RefreshNames() {
            foreach (var button in buttons) {
                button.SetLabel();
            }
        }

        public void SetAudioPreset(int value) {
            GeneralGameData.Instance.audioPreset = (AudioPresetTypes)value;
        }

        /// <summary>
        /// SoundboardManager.Reset swaps in a fresh instance with 15 empty slots, so every label
        /// falls back to "BLANK".
        /// </summary>
        public void ResetPanel() {
            SoundboardManager.Instance.Reset();
            RefreshNames();
        }
    }
}
