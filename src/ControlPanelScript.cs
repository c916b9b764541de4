/*
 * Shows or hides every GameObject in buttonsToHideAtStart together, whenever callers invoke these
 * methods.
 */
using UnityEngine;

public class ControlPanelScript : MonoBehaviour
{
    public GameObject[] buttonsToHideAtStart;

    public void EnableButtons()
    {
        foreach(GameObject go in buttonsToHideAtStart)
        {
            go.SetActive(true);
        }
    }

    public void DisableButtons()
    {
        foreach (GameObject go in buttonsToHideAtStart)
        {
            go.SetActive(false);
        }
    }

}
