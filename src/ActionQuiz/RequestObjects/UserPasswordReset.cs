/*
 * Request body holding only the email for a password reset.
 */
namespace ActionQuiz.RequestObjects
{
    [System.Serializable]
    public struct UserPasswordReset
    {
        public string email;
        public UserPasswordReset(string email)
        {
            this.email = email;
        }
    }
}
