/*
 * Greys out letter-dropdown entries according to whether their soundboard slot is taken. Setup
 * walks the dropdown's item toggles alongside its options, asks CheckSoundBoardSlots for each
 * index, and sets each toggle's interactable state and label colour. It needs the dropdown list to
 * be built so the item toggles exist.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Soundboard
{
    public class SoundboardLetterDropdown : MonoBehaviour
    {
        public TMP_Dropdown letterDropdown;

        public void Setup() {
            List<Toggle> itemList = letterDropdown.GetComponentsInChildren<Toggle>(true).ToList();
            // The first two Toggle components found under the dropdown are dropped, so the
            // remaining itemList[i] is paired with option i. The list must hold at least as many
            // items as there are options.
            itemList.RemoveRange(0, 2);
            Debug.Log(itemList.Count);
            for (int i = 0; i < letterDropdown.options.Count; i++) {
                Debug.Log(itemList[i].gameObject.name);
                // A true result (empty slot) gives a black label and interactable equal to this
                // component's enabled state. An occupied slot gets a grey label and the opposite
                // state.
                if (CheckSoundBoardSlots(i)) {
                    itemList[i].interactable = this.enabled;
                    itemList[i].GetComponentInChildren<TextMeshProUGUI>().color = Color.black;
                } else {
                    itemList[i].interactable = !this.enabled;
                    itemList[i].GetComponentInChildren<TextMeshProUGUI>().color = Color.grey;
                }
            }
        }

        /// <summary>
        /// Returns false only when sounds[value] is non-null. An empty slot, or a value outside the
        /// list, returns true.
        /// </summary>
        public bool CheckSoundBoardSlots(int value) {
            //if true, there's a file in this letter
            for (int i = 0; i < SoundboardManager.Instance.sounds.Count; i++) {
                if (SoundboardManager.Instance.sounds[i] != null && i == value) {
                    Debug.Log(i);
                    return false;
                }
            }
            return true;
        }
    }
}
