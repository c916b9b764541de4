/*
 * Jumps to the final round by marking every question as done and advancing to the next-team phase.
 */
using UnityEngine;

namespace Categories
{
    public class DebugFunctions : MonoBehaviour
    {
        public void SkipToFinal()
        {
            JeoGameManager.Instance.QuestionsDone = JeoGameManager.Instance.TotalQuestions;
            JeoGameManager.Instance.AdvancePhase((int)JeoGameManager.Phase.nextTeam);

        }
    }
}
