/*
 * A Next button that, when clicked while Wait is on the state stack, replaces Wait with Next and
 * hides itself. The most recently started instance is reachable through the static nextButton.
 */
using UnityEngine;
using Play;

public class NextButtonScript : ChangeButtonText
{
    public State poppedState;

    public static NextButtonScript nextButton;
    public override void Start()
    {
        base.Start();
        nextButton = this;
        // Starts hidden right after registering itself, so it only shows once something activates
        // it again.
        gameObject.SetActive(false);
    }

    public void UpdateText(string newText, bool activeStatus, State thisState)
    {
        poppedState = thisState;
        base.UpdateText(newText, activeStatus);
    }
    
    public void Next()
    {
        if(StateManager.ContainsState(State.Wait))
        {
            StateManager.PopState(State.Wait);
            StateManager.PushState(State.Next);
            
            gameObject.SetActive(false);
        }
    }
}
