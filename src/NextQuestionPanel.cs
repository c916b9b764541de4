using System.Collections.Generic;
using System.Linq;
using TMPro;

/// <summary>
/// The host's preview of the next question: its slide, and which question of the game it is.
/// </summary>
public class NextQuestionPanel : QuestionPanelScript
{
    public static NextQuestionPanel Instance;
    public TextMeshProUGUI listLabel;
    private List<QuestionData> _questions = new List<QuestionData>();

    void Awake()
    {
        Instance = this;
    }

    public void Initialize(List<QuestionData> questions)
    {
        _questions = questions;
        UpdateList(-1);
    }

    /// <summary>
    /// Names the next available question after the current one, or says that none is left.
    /// </summary>
    public void UpdateList(int currentQuestion)
    {
        int next = _questions.FindIndex(currentQuestion + 1, q => q.isAvailable);
        listLabel.text = next < 0 ? "Last question" : $"Next: {next + 1} of {_questions.Count}";
    }
}
