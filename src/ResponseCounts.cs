using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One answer option's count of the players whose current answer it is, with a bar of their share.
/// </summary>
public class ResponseCounts : MonoBehaviour
{
    public int answerIndex;
    public TextMeshProUGUI countLabel;
    public Image bar;
    public int count;

    void Update()
    {
        var players = GeneralGameplayManager.Instance.players;
        string answer = Utility.IntToString(answerIndex);
        count = players.Count(p => p.GetCurrentAnswer() == answer);
        countLabel.text = count.ToString();
        if (bar != null)
        {
            bar.fillAmount = players.Count == 0 ? 0 : count / (float)players.Count;
        }
    }
}
