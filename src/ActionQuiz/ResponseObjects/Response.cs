/*
 * Base for every result passed to ApiAccess callbacks; check Successful before trusting Info,
 * which on failure may be null or an empty object.
 */
namespace ActionQuiz.ResponseObjects
{
    public abstract class Response<T>
    {
        public string Errors { get; protected set; }
        public bool Successful { get; protected set; }
        public T Info { get; protected set; }

        public Response(string errors, bool successful, T info)
        {
            Errors = errors;
            Successful = successful;
            Info = info;
        }
    }
}
