/*
 * Lists the possible answer outcomes: none, right, wrong or pass.
 */
using UnityEngine;


public enum AnswerResult
{
    None,
    Right,
    Wrong,
    Pass
}
