/*
 * Backend entry button for one soundboard slot. Its index selects the slot in
 * SoundboardManager.sounds, and clicks are forwarded to the owning panel. SetLabel shows the
 * slot's display name in black, or the grey "BLANK" placeholder when the slot is null.
 */
using TMPro;
using UnityEngine;

namespace Soundboard
{
    public class SoundboardBackendEntryButton : MonoBehaviour
    {
        public int index;
        public SoundboardBackendPanel panel;
        public TextMeshProUGUI thisLabel;

        private string placeholder = "BLANK";
        /// <summary>
        /// When no label is assigned, this falls back to the first TextMeshProUGUI found among the
        /// children. The backend panel calls it once for every button.
        /// </summary>
        public void Initialize() {
            if (thisLabel == null) {
                thisLabel = GetComponentInChildren<TextMeshProUGUI>();
            }
        }

        public void ButtonClicked() {
            panel.EntryButtonClicked(this);
        }

        public void Reset() {
            thisLabel.text = placeholder;
            thisLabel.color = Color.grey;
        }

        public void SetLabel() {
            if (SoundboardManager.Instance.sounds[index] != null) {
                thisLabel.text = SoundboardManager.Instance.sounds[index].displayName;
                thisLabel.color = Color.black;
            } else
                Reset();
        }
    }
}
