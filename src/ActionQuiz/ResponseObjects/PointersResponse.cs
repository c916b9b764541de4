/*
 * Carries the pointer list from IndexPointers; Info is null when the request fails.
 */
using ActionQuiz.ResponseObjects;




namespace ActionQuiz.ResponseObjects
{
    public class PointersResponse : Response<Pointers>
    {
        public PointersResponse(string errors, bool successful, Pointers info) : base(errors, successful, info)
        {
        }
    }
}
