/*
 * Holds two static QuestionSequence references, the current and the next, shared by the whole
 * program; the properties only read and write the fields, so either may be null until set.
 */
using UnityEngine;

public static class ActiveQuestionSequence
{
    private static QuestionSequence _currentSequence;
    private static QuestionSequence _nextSequence;

    public static QuestionSequence CurrentSequence
    {
        get
        {
            return _currentSequence;
        }
        set
        {
            _currentSequence = value;
        }
    }

    public static QuestionSequence NextSequence
    {
        get
        {
            return _nextSequence;
        }
        set
        {
            _nextSequence = value;
        }
    }
}
