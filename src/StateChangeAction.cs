using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the actions set in the inspector each time an ObjectStateHandler activates this object,
/// and on each frame of ForceActions when that handler checks for it.
/// </summary>
public class StateChangeAction : MonoBehaviour, DoActionOnStateChangeWhileActive
{
    public UnityEvent actions = new UnityEvent();

    public void DoAction()
    {
        actions.Invoke();
    }
}
