/*
 * Holds review-step buttons. SetActiveButton makes every button interactable and then disables
 * only the one at buttonIndex. SetActivePanel has an empty body, so ResetPanels changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class BackendReviewPanels : MonoBehaviour
{
    public Button[] buttons;
    public GameObject[] nextButtons;
    public Button playButton;

    public void SetActivePanel(Backend.State targetState)
    {
    }

    public void AdvancePanel(GameObject referringObject)
    {
        referringObject.SetActive(false);
    }

    public void ResetPanels()
    {
        SetActivePanel(Backend.State.Default);
    }

    public void SetActiveButton(int buttonIndex)
    {
        foreach (Button item in buttons)
        {
            item.interactable = true;
        }

        buttons[buttonIndex].interactable = false;
    }
}
