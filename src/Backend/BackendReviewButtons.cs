/*
 * Keeps a navigation button disabled, with a white label, while its target state is anywhere in
 * the stack, and enabled with a black label otherwise; pressing it clears the listed panel states
 * and pushes the target.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Backend
{
    public class BackendReviewButtons : MonoBehaviour
    {
        [SerializeField] State[] _panelStates;
        [SerializeField] State _targetState;
        
        Button _thisButton;

        [SerializeField] TextMeshProUGUI _label;
    
        void Awake()
        {
            _thisButton = GetComponent<Button>();
        }

        /// <summary>
        /// Checked every frame, so the button follows state changes made elsewhere.
        /// </summary>
        void Update()
        {
            if(StateManager.ContainsState(_targetState))
            {
                _thisButton.interactable = false;
                _label.color = Color.white;
            }
            else
            {
                _thisButton.interactable = true;
                _label.color = Color.black;
            }
        }

        public void ChangeState()
        {
            StateManager.PopState(_panelStates);
            StateManager.PushState(_targetState);
        }
    }
}
