/*
 * Panel that shows a round number; setting the text also makes the panel visible, and Hide turns
 * it off.
 */
using TMPro;
using UnityEngine;

public class RoundNumberPanelScript : MonoBehaviour {
    public TextMeshProUGUI roundNumberTextBox;

    public void ChangeRoundNumberText(int round)
    {
        roundNumberTextBox.text = round.ToString();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
