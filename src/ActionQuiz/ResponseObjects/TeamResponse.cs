/*
 * Besides storing the result, its constructor writes Info.id into the local team at index
 * Info.sort, so Info must not be null.
 */
namespace ActionQuiz.ResponseObjects
{
    public class TeamResponse : Response<Team>
    {
        public TeamResponse(string errors, bool successful, Team info) : base(errors, successful, info)
        {
            GeneralGameplayManager.Instance.teams[info.sort].teamID = info.id;
        }
    }
}
