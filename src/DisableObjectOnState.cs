/*
 * Hides its object once the top state is stateToDisableOn; while inactive it stops checking and
 * never turns itself back on.
 */
using UnityEngine;

public class DisableObjectOnState : MonoBehaviour
{
    public Play.State stateToDisableOn;
    void Update()
    {
        if (Play.StateManager.Peek() == stateToDisableOn)
        {
            gameObject.SetActive(false);
        }
    }
}
