/*
 * Kinds of AllPlay sequence slides, numbered 1 to 5 after None at 0, and scoreboard display
 * options.
 */
namespace AllPlay
{
    public enum AllPlaySequenceType
    {
        None,
        Info = 1,
        Question = 2,
        Reveal = 3,
        Survey = 4,
        VideoInfo = 5,
    }

    public enum AllPlayScoreBoard
    {
        Rise,
        Step,
        Instant
    }
}
