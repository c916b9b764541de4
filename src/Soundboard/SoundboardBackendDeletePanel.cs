/*
 * Confirmation dialog for clearing one soundboard slot. Activate stores the owning backend panel
 * and the slot index, then shows the dimmer and the dialog. Delete clears that slot in
 * SoundboardManager, resets the slot's entry button to its blank label, and then hides the dimmer
 * and the dialog.
 */
using UnityEngine;

namespace Soundboard {
    public class SoundboardBackendDeletePanel : MonoBehaviour
    {
        private SoundboardBackendPanel mainPanel;
        private int thisIndex;

        public void Activate(SoundboardBackendPanel panel, int index) {
            mainPanel.dimmer.SetActive(true);
            thisIndex = index;
            mainPanel = panel;
            gameObject.SetActive(true);
        }

        public void Deactivate() {
            mainPanel.dimmer.SetActive(false);
            gameObject.SetActive(false);
        }

        public void Deactivate(SoundboardBackendPanel panel) {
            mainPanel = panel;
            mainPanel.dimmer.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// DeleteAtIndex reads the slot's filePath, so the slot at thisIndex must still hold a
        /// sound when this runs.
        /// </summary>
        public void Delete() {
            SoundboardManager.Instance.DeleteAtIndex(thisIndex);
            mainPanel.buttons[thisIndex].Reset();
            Deactivate();
        }
    }
}
