/*
 * Carries the pointer list from IndexPointers; Info is null when the request fails.
 */
namespace ActionQuiz.ResponseObjects
{
    public class PointersResponse : Response<Pointers>
    {
        public PointersResponse(string errors, bool successful, Pointers info) : base(errors, successful, info)
        {
        }
    }
}
