/*
 * When the configured key is pressed, LateUpdate clicks the first button in buttonList that is
 * active in the hierarchy, so list order sets priority.
 */
using UnityEngine;
using UnityEngine.UI;
using Play;

public class KeypressButtonList : MonoBehaviour {

    [SerializeField]
    private Button[] buttonList;
    [SerializeField]
    private KeyCode keyPress;
    // Update is called once per frame
    void LateUpdate () {
        if(Input.GetKeyDown(keyPress))
        {
            foreach (var button in buttonList)
            {
                if(button.gameObject.activeInHierarchy)
                {
                    button.onClick.Invoke();
                    // Returning after one invoke means a single key press never clicks more than
                    // one button.
                    return;
                }
            }
        }
	}
}
