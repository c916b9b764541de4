/*
 * Runs a ring-in test. StartTest shows the overlay, pushes the TestRingIns play state and moves
 * the game to the test phase, and EndTest undoes these and returns to the draw or question-picking
 * phase.
 */
using UnityEngine;

public class TestRingIn : MonoBehaviour
{
    public GameObject playSceneOverlay;

    private bool pregame = true;

    public void StartTest()
    {
        gameObject.SetActive(true);
        playSceneOverlay.SetActive(true);

        Debug.Log(Categories.JeoGameManager.Instance.GamePhase);
        // Remembers whether the test began during the draw phase, so EndTest returns there instead
        // of to question picking.
        if(Categories.JeoGameManager.Instance.GamePhase == (int)Categories.JeoGameManager.Phase.draw)
        {
            pregame = true;
        }
        else
        {
            pregame = false;
        }
        Play.StateManager.PushState(Play.State.TestRingIns);

        Categories.JeoGameManager.Instance.AdvancePhase((int)Categories.JeoGameManager.Phase.testRingIns);
        
    }

    public void EndTest()
    {
        gameObject.SetActive(false);
        playSceneOverlay.SetActive(false);
        Categories.JeoGameManager.Instance.ResetTeamNameplates();
       
        Play.StateManager.PopState(Play.State.TestRingIns);

        if (pregame)
        {
            Categories.JeoGameManager.Instance.AdvancePhase((int)Categories.JeoGameManager.Phase.draw);
        }
        else
        {
            Categories.JeoGameManager.Instance.AdvancePhase((int)Categories.JeoGameManager.Phase.pickQuestion);
        }
    }

    /// <summary>
    /// Re-entering the test phase restarts the test without touching the pushed state or the
    /// overlay.
    /// </summary>
    public void ResetTest()
    {
        Categories.JeoGameManager.Instance.AdvancePhase((int)Categories.JeoGameManager.Phase.testRingIns);
    }
}
