/*
 * Carries the answer list from GetAnswers; Info is null when the request fails.
 */
namespace ActionQuiz.ResponseObjects
{
    public class AnswersResponse : Response<Answers>
    {
        public AnswersResponse(string errors, bool successful, Answers info) : base(errors, successful, info)
        {
        }
    }
}
