/*
 * Toggle group that also swaps toggle images to mark the chosen one. When one toggle is picked,
 * the others go off and take their disabled sprite, and clearing the group gives every toggle its
 * selected sprite. These methods are declared without override, so only calls made through this
 * type reach them.
 */
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ToggleGroupWithInactiveImages : ToggleGroup
    {
        /// <summary>
        /// When true, EnsureValidState leaves a group that has no toggle on as it is.
        /// </summary>
        [SerializeField] private bool _allowAllInactiveStart = false;

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // Throws ArgumentException for a null toggle or for one that is not registered in this
            // group.
            ValidateToggleIsInGroup(toggle);
            // disable all other toggles in the group
            for (var i = 0; i < m_Toggles.Count; i++)
            {
                // The chosen toggle itself keeps its state and image.
                if (m_Toggles[i] == toggle)
                {
                    continue;
                }

                // With sendCallback true, isOn is set so each toggle's onValueChanged fires; with
                // false, the state changes silently.
                if (sendCallback)
                {
                    m_Toggles[i].image.sprite = m_Toggles[i].spriteState.pressedSprite;
                    m_Toggles[i].isOn = false;
                }
                else
                {
                    m_Toggles[i].SetIsOnWithoutNotify(false);                   
                }

                if (m_Toggles[i] != toggle)
                {
                    m_Toggles[i].image.sprite = m_Toggles[i].spriteState.disabledSprite;
                }
            }
        }

        void ValidateToggleIsInGroup(Toggle toggle)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            // Switch-off is allowed only for the loop and then restored, so the group's own
            // setting applies to later clicks.
            var oldAllowSwitchOff = allowSwitchOff;
            allowSwitchOff = true;

            if (sendCallback)
            {
                for (var i = 0; i < m_Toggles.Count; i++)
                {
                    m_Toggles[i].isOn = false;
                    m_Toggles[i].image.sprite = m_Toggles[i].spriteState.selectedSprite;
                }
            }
            else
            {
                for (var i = 0; i < m_Toggles.Count; i++)
                {
                    m_Toggles[i].SetIsOnWithoutNotify(false);
                    m_Toggles[i].image.sprite = m_Toggles[i].spriteState.selectedSprite;
                }
            }

            allowSwitchOff = oldAllowSwitchOff;
        }

        public void EnsureValidState()
        {
            // Turns the first toggle on, and dims the rest, only when all-inactive starts are
            // disallowed, switch-off is disallowed, no toggle is on and the group is not empty.
            if (!_allowAllInactiveStart && !allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
            {
                m_Toggles[0].isOn = true;
                NotifyToggleOn(m_Toggles[0], true);
            }
        }
    }
}
