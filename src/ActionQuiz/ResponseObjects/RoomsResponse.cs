/*
 * Carries the room list from IndexRooms; Info is null when the request fails.
 */
namespace ActionQuiz.ResponseObjects
{
    public class RoomsResponse : Response<Rooms>
    {
        public RoomsResponse(string errors, bool successful, Rooms info) : base(errors, successful, info)
        {
        }
    }
}
