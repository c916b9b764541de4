/*
 * Carries one Room from CreateRoom, ShowRoom or UpdateRoom.
 */
namespace ActionQuiz.ResponseObjects
{
    public class RoomResponse : Response<Room>
    {
        public RoomResponse(string errors, bool successful, Room info) : base(errors, successful, info)
        {
        }
    }
}
