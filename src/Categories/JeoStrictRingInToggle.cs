/*
 * Drives a toggle that is on when strict ring-ins are off: OnEnable shows the inverse of
 * strictRingIns, and EnableStrict stores the inverse of the toggle's state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class JeoStrictRingInToggle : MonoBehaviour
    {
        
        public Toggle thisToggle;
        
        public void OnEnable()
        {
            thisToggle.isOn = !JeoGameData.Instance.strictRingIns;
        }
        
        public void EnableStrict(bool strictMode)
        {
            JeoGameData.Instance.strictRingIns = !strictMode;
        }
    
    }
}
