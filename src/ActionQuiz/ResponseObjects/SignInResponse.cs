/*
 * Carries the User from SignIn, SignUp or PasswordReset; Info is null when the request fails.
 */
using ActionQuiz.ResponseObjects;

namespace ActionQuiz.ResponseObjects
{
    public class SignInResponse : Response<User>
    {
        public SignInResponse(string errors, bool successful, User info) : base(errors, successful, info)
        {
        }
    }
}
