/*
 * Routes UI button clicks from the answer and ring-in controls to the shared JeoGameManager
 * instance, which holds the game state; the handlers only forward calls, and the ring-in and
 * show-answer handlers then hide their own object.
 */
using UnityEngine;

namespace Categories
{
    public class AnswerButtonScript : MonoBehaviour
    {
        public bool thisManual;

        public void Yes()
        {
            JeoGameManager.Instance.CorrectAnswer();
        }

        public void No()
        {
            JeoGameManager.Instance.WrongAnswer();
        }

        public void Manual()
        {
            JeoGameManager.Instance.AdvancePhase();
            JeoGameManager.Instance.manualButton.SetActive(false);
        }

        public void EnableRingInButton()
        {
            JeoGameManager.Instance.AdvancePhase();
            gameObject.SetActive(false);
        }

        public void ShowAnswerButton()
        {
            JeoGameManager.Instance.Pass();
            gameObject.SetActive(false);
        }

        private void Update()
        {
            // Only the instance with thisManual set reacts to Space, so several copies of this
            // script in a scene do not each call Manual.
            if (Input.GetKeyDown(KeyCode.Space) && thisManual) JeoGameManager.Instance.Manual();
        }
        public void Cancel()
        {
            JeoGameManager.Instance.CancelRingIn();
        }
    }
}
