/// <summary>
/// Pairs a question index with the result a team gave for it.
/// </summary>
public class RWPAnswerData
{
	public int questionNumber;
	public AnswerResult answer;

	public RWPAnswerData(int questionNumber, AnswerResult answer)
	{
		this.questionNumber = questionNumber;
		this.answer = answer;
	}

}
