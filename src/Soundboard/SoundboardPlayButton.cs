/*
 * Play-mode button for one soundboard slot, triggered by a click or by Left Shift plus its key.
 * Pressing it stops the current clip, plays the slot's clip through the play panel (looped if the
 * slot says so), leaves the Soundboard state and marks the panel hidden. SetLabel and Reset show
 * the slot's name or the grey "BLANK" placeholder, as the backend entry button does.
 */
using TMPro;
using UnityEngine;

namespace Soundboard
{
    public class SoundboardPlayButton : MonoBehaviour
    {
        public int index;
        public SoundboardPlayPanel panel;
        public TextMeshProUGUI thisLabel;
        public string key;

        private string placeholder = "BLANK";

        internal void Initialize() {
           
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

        /// <summary>
        /// The clip already playing is stopped first, even when the slot is empty. The Soundboard
        /// state is then popped and the panel is hidden whether or not anything played.
        /// </summary>
        public void PlayButton() {
            AudioManagerScript.Instance.StopClip();
            var currentClip = SoundboardManager.Instance.sounds[index];
            // thisClip may still be null while its coroutine loads. In that case the null clip is
            // passed on to the panel.
            if (currentClip != null) {
                if (currentClip.looped)
                    panel.PlayClipLooped(currentClip.thisClip);
                else
                    panel.PlayClip(currentClip.thisClip);
            }
            Play.StateManager.PopState(Play.State.Soundboard);
            panel.hidden = true;
           
        }

        public void Update() {
            // Left Shift must be held while key goes down this frame. key must be a name that
            // Input.GetKeyDown accepts.
            if(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(key)) {
                PlayButton();
            }
        }
    }
}
