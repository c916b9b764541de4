/*
 * Carries the room list from IndexRooms; Info is null when the request fails.
 */
using ActionQuiz.ResponseObjects;


namespace ActionQuiz.ResponseObjects
{
    public class RoomsResponse : Response<Rooms>
    {
        public RoomsResponse(string errors, bool successful, Rooms info) : base(errors, successful, info)
        {
        }
    }
}
