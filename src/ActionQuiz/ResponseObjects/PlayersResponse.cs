/*
 * Carries the players list from GetPlayers; Info is null when the request fails.
 */
namespace ActionQuiz.ResponseObjects
{
    public class PlayersResponse : Response<Players>
    {
        public PlayersResponse(string errors, bool successful, Players info) : base(errors, successful, info)
        {
        }
    }
}
