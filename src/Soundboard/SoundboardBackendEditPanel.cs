/*
 * Edit dialog for an occupied soundboard slot, opened by SetupPanel with a slot index and the
 * owning backend panel. Its controls write straight into that slot's SoundboardFile: the toggle
 * sets looping, the name field renames the sound and the matching entry button, and the dropdown
 * moves the sound to another slot. Previews play through the backend panel's shared AudioSource,
 * and both Deactivate overloads stop it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Soundboard
{
    public class SoundboardBackendEditPanel : MonoBehaviour
    {
        public TMP_Dropdown letterDropdown;
        public Toggle loopToggle;
        public TMP_InputField nameField;
        private string placeholderNameText = "File Name File Name File Name File Name File Name";

        private int index;
        private SoundboardBackendPanel mainPanel;

        public void SetupPanel(int thisIndex, SoundboardBackendPanel panel) {
            mainPanel = panel;
            index = thisIndex;

            // Dropdown option i corresponds to slot i, so setting the value to the slot index
            // selects this slot's entry.
            letterDropdown.value = index;
            nameField.text = SoundboardManager.Instance.sounds[index].displayName;
            loopToggle.isOn = SoundboardManager.Instance.sounds[index].looped;
            gameObject.SetActive(true);
        }

        public void Deactivate() {
            mainPanel.dimmer.SetActive(false);
            mainPanel.player.Stop();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// This overload takes the panel as a parameter, so it works before SetupPanel has stored
        /// one. The backend panel calls it during its own Initialize.
        /// </summary>
        public void Deactivate(SoundboardBackendPanel panel) {
            mainPanel = panel;
            mainPanel.dimmer.SetActive(false);
            mainPanel.player.Stop();
            gameObject.SetActive(false);
        }

        public void PlayButton() {
            mainPanel.player.clip = SoundboardManager.Instance.sounds[index].thisClip;
            mainPanel.player.Play();
        }

        public void StopButton() {
            mainPanel.player.Stop();
        }

        public void Toggle(bool state) {
            SoundboardManager.Instance.sounds[index].looped = state;
        }

        /// <summary>
        /// MoveClip refuses when the target slot equals the current one or is already occupied. In
        /// that case index keeps the old slot and the labels are not refreshed.
        /// </summary>
        public void LetterDropChange(int thisIndex) {
            bool isSuccesful = SoundboardManager.Instance.MoveClip(index, thisIndex);
            if (isSuccesful) {
                mainPanel.RefreshNames();
                index = thisIndex;
            }
        }

        public void ChangeFileName(string name) {
            SoundboardManager.Instance.sounds[index].displayName = name;
            // Keeps the backend entry label in step with the edited name, instead of waiting for a
            // full RefreshNames.
            mainPanel.buttons[index].thisLabel.text = name;
            mainPanel.buttons[index].thisLabel.color = Color.black;
        }

        /// <summary>
        /// Deactivate turns the dimmer off and the delete panel's Activate turns it back on.
        /// Reversing the two calls would leave the confirmation dialog showing without the dimmer.
        /// </summary>
        public void DeleteButton() {
            Deactivate();
            mainPanel.deletePanel.Activate(mainPanel, index);
        }
    }
}
