/*
 * Requires room request objects to expose a readable and writable access code.
 */
namespace ActionQuiz.RequestObjects
{
    public interface IRoom
    {
        string AccessCode { get; set; }
    }
}
