/*
 * Handles the wager input field. Typing is mirrored into a second display, and the enter button
 * appears only for a non-negative integer. Confirming sends the wager to JeoGameManager and
 * advances the phase. initialActivation separates the typing stage from the stage after
 * confirmation, when each text change updates the wager directly.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Play;
using UnityEngine;
using UnityEngine.UI;
namespace Categories
{
    public class WagerFieldScript : MonoBehaviour

    {
        public TextMeshProUGUI wagerFieldDisplay2;
        public InputField thisField;
    
        private bool initialActivation = true;

    
        [SerializeField]
        private Button _enterButton;
    
    

    
        // Start is called before the first frame update
        void Start()
        {
            // Start runs after the first OnEnable, so the field and its display end up hidden
            // after that first activation.
            thisField = GetComponent<InputField>();
            wagerFieldDisplay2.transform.parent.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    

        public void EnterWager(string amount)
        {
            if(_enterButton != null)
            {
                _enterButton.gameObject.SetActive(false);
            }
            // Reads the field's current text rather than the amount argument. "250" shows the
            // button, while "-5" or "abc" leave it hidden.
            if (int.TryParse(thisField.text, out int i))
            {
                if (i >= 0 && initialActivation == true)
                {
                    if(_enterButton != null)
                    {
                        _enterButton.gameObject.SetActive(true);
                    }              
                }
            }
        }

        public void ConfirmWager()
        {
            string updateWagerText = thisField.text;
            // int.Parse throws on non-integer text; the button only appears after EnterWager has
            // parsed the text successfully.
            JeoGameManager.Instance.UpdateWager(int.Parse(updateWagerText));
            JeoGameManager.Instance.AdvancePhase();
            // From this point on, MatchWagerField forwards each text change as the new wager.
            initialActivation = false;

            if(_enterButton != null)
            {
                _enterButton.gameObject.SetActive(false);
            }         
            thisField.interactable = false;
        }

        public void MatchWagerField(string text)
        {
            wagerFieldDisplay2.text = text;

            if (!initialActivation)
            {
                JeoGameManager.Instance.UpdateWager(int.Parse(text));
            }
        }

        void OnEnable()
        {
            // OnEnable can run before Start, so the field is fetched here as well.
            if(thisField == null)
            {
                thisField = GetComponent<InputField>();
            }

            if(_enterButton != null)
            {
                _enterButton.gameObject.SetActive(false);
            }

            initialActivation = true;
            wagerFieldDisplay2.transform.parent.gameObject.SetActive(true);
            wagerFieldDisplay2.text = thisField.text;
            thisField.interactable = true;

            // The field is selected at the end of the frame, not during OnEnable itself.
            StartCoroutine(SelectField());
        }

        void OnDisable()
        {
            // When this object itself is disabled, activeSelf is false and the display is hidden.
            // When a parent is deactivated instead, activeSelf stays true and the display is left
            // shown.
            wagerFieldDisplay2.transform.parent.gameObject.SetActive(gameObject.activeSelf);
        }

        IEnumerator SelectField()
        {
            yield return new WaitForEndOfFrame();

            thisField.Select();
            thisField.ActivateInputField();
        }
    }
}
