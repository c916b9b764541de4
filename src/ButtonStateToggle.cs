/*
 * Routes a UI button's toggle, enable and disable calls to either the play-scene or the backend
 * state manager, chosen by the playScene flag, always acting on one inspector-set state.
 */
using UnityEngine;

public class ButtonStateToggle : MonoBehaviour
{
    public bool playScene = true;
    public Play.State watchedState;
    public Backend.State watchedBackendState;

    public void Toggle()
    {
        if (playScene)
        {
            Play.StateManager.ToggleState(watchedState);
        }
        else
        {
            Backend.StateManager.ToggleState(watchedBackendState);
        }
    }

    /// <summary>
    /// Enable pushes and Disable pops the same watched state on whichever manager playScene
    /// selects, so each Enable is meant to be matched by one Disable.
    /// </summary>
    public void Enable()
    {
        if (playScene)
        {
            Play.StateManager.PushState(watchedState);
        }
        else
        {
            Backend.StateManager.PushState(watchedBackendState);
        }
    }

    public void Disable()
    {
        if (playScene)
        {
            Play.StateManager.PopState(watchedState);
        }
        else
        {
            Backend.StateManager.PopState(watchedBackendState);
        }
    }
}
