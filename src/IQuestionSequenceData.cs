/*
 * Contract for stepping through, or jumping within, a list of quiz question sequences.
 */
using System.Collections.Generic;
public interface IQuestionSequenceData
{
    List<QuestionSequence> Questions { get; set; }

    QuestionSequence GetNextQuestion();

    QuestionSequence SetQuestion(bool first = false, int index = -1);
}
