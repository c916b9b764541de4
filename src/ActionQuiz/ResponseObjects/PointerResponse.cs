/*
 * Carries the single Pointer from CreatePointer; on failure Info is an empty Pointer, not null.
 */
namespace ActionQuiz.ResponseObjects
{
    public class PointerResponse : Response<Pointer>
    {
        public PointerResponse(string errors, bool successful, Pointer info) : base(errors, successful, info)
        {
        }
    }
}
