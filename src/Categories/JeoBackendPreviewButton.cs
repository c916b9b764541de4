/*
 * Preview tile for one Categories question in the editor's board. It keeps the question it shows,
 * its column and row on the board, and marks a wager question with its highlight.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JeoBackendPreviewButton : BackendPreviewButton
{
    public JeoQuestionData thisQuestion;
    public int xIndex;
    public int yIndex;
    public GameObject infoIndicator;
    public Image wagerHighlight;
    public TextMeshProUGUI pointLabel;

    public void SetWager(bool value)
    {
        thisQuestion.wagerQuestion = value;
        SetWagerHighlight(value);
    }

    public void SetWagerHighlight(bool value)
    {
        wagerHighlight.gameObject.SetActive(value);
    }

    public override void SetQuestionLabel(int value)
    {
        pointLabel.text = value.ToString();
    }
}
