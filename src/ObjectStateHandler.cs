/*
 * Shows, hides or dims a target object according to which states are on the global StateManager
 * stack. Initialize runs once, and Check is called every frame by ObjectStateManager; Check tests
 * four state lists, and a deactivating rule is tested before the activating ones. When activation
 * is delayed, the target appears with its Image disabled for _delayTime seconds. Both Activate and
 * the force check can run a DoActionOnStateChangeWhileActive component on the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Play;

public class ObjectStateHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject targetObject;
    [SerializeField]
    private float _delayTime = 2;

    /// <summary>
    /// Presence of any of these states activates the target (all of them when
    /// _requireAllActiveStates is set), unless a deactivating rule matched first.
    /// </summary>
    [SerializeField]
    private List<State> activeStates;
    /// <summary>
    /// Presence of any of these states deactivates the target, and this is tested before any
    /// activating rule.
    /// </summary>
    [SerializeField]
    private List<State> inactiveStates;

	/// <summary>
	/// Works both ways: presence activates, absence deactivates. An empty list never takes part
	/// because of the Count checks in Check.
	/// </summary>
	[SerializeField]
	private List<State> onlyActiveStates;
    /// <summary>
    /// The inverse of onlyActiveStates: presence deactivates, absence activates.
    /// </summary>
    [SerializeField]
	private List<State> onlyInactiveStates;

	//dims the button instead of toggling visibility,
    //otherwise just toggles visibility
	[SerializeField]
    private bool _dimOnInactive;

	//can be used for individual scenes
	private Button _thisButton;

	/// <summary>
	/// Switches activeStates and onlyActiveStates from any-match to all-match; the deactivating
	/// lists still use any-match.
	/// </summary>
	[SerializeField]
	private bool _requireAllActiveStates = false;
	[SerializeField]
	private bool _delayedActivate = false;
	[SerializeField]
	private bool checkForce = false;

	/// <summary>
	/// True while DelayedActivate runs; Activate returns early during that time.
	/// </summary>
	private bool _waiting;

    private bool _initialized;

    /// <summary>
    /// Safe to call repeatedly. If there is no targetObject, it falls back to this object. Without
    /// a Button, dimming is turned off, so Deactivate hides the target instead.
    /// </summary>
    virtual public void Initialize()
    {
        if (!_initialized)
        {
            if (targetObject == null)
            {
                targetObject = gameObject;
            }

            _initialized = true;
            if (GetComponent<Button>() != null)
            {
                _thisButton = GetComponent<Button>();
            }
            else
            {
                _dimOnInactive = false;
            }
        }
    }

    private void Start()
    {
        Initialize();
    }
    
    //needs to have some delay because states needs to be updated
    virtual public void Check()
    {
        // Example: activeStates {A}, inactiveStates {B}, stack holds A and B, so the first branch
        // wins and Deactivate runs. If no rule matches, the target keeps its current state.
        if (!_requireAllActiveStates)
        {
		    if (StateManager.ContainsState(inactiveStates) && inactiveStates.Count != 0
		        || StateManager.ContainsState(onlyActiveStates) == false && onlyActiveStates.Count != 0
		        || StateManager.ContainsState(onlyInactiveStates) && onlyInactiveStates.Count != 0)
		    {
		        Deactivate();
		    }
		    else if (StateManager.ContainsState(activeStates) && activeStates.Count != 0 
		        || StateManager.ContainsState(onlyActiveStates) && onlyActiveStates.Count != 0
		        || StateManager.ContainsState(onlyInactiveStates) == false && onlyInactiveStates.Count != 0)
		    {
		        Activate();
		    }
        }
        else
        {
            if (StateManager.ContainsState(inactiveStates) && inactiveStates.Count != 0
                || StateManager.ContainsAllStates(onlyActiveStates) == false && onlyActiveStates.Count != 0
                || StateManager.ContainsState(onlyInactiveStates) && onlyInactiveStates.Count != 0)
            {
                Deactivate();
            }
            else if (StateManager.ContainsAllStates(activeStates) && activeStates.Count != 0
                || StateManager.ContainsAllStates(onlyActiveStates) && onlyActiveStates.Count != 0
                || StateManager.ContainsState(onlyInactiveStates) == false && onlyInactiveStates.Count != 0)
            {
                Activate();
            }
        }

        // Runs the target's action again while ForceActions is on the stack, whichever branch ran,
        // so the action can fire twice in one Check.
        if (checkForce)
        {
            if (StateManager.ContainsState(State.ForceActions))
            {
                var perFrameActions = targetObject.GetComponent<DoActionOnStateChangeWhileActive>();
                if (perFrameActions != null)
                {
                    perFrameActions.DoAction();
                }
            }
        } 
    }
    
    virtual public void Deactivate()
    {
		// Dimming only makes the button non-interactable; the object stays visible.
		if(_dimOnInactive){
			if(_thisButton != null){
				_thisButton.interactable = false;
			}
		}else{
			//toggle visibility off
			if (targetObject.activeInHierarchy)
			{
                // If the target is this object, deactivating it stops DelayedActivate before that
                // coroutine resets _waiting. Clearing the flag here keeps later Activate calls
                // from being blocked.
                if (_delayedActivate)
                {
                    _waiting = false;
                }

				targetObject.SetActive(false);
			}
		}
    }

    virtual public void Activate()
    {
        // Also skips DoAction below while the delay runs.
        if (_waiting) return;

        if (_dimOnInactive)
        {
            if(_thisButton != null){
				_thisButton.interactable = true;
			}
        }
        else
        {
            // Acts only when the target goes from hidden to shown, so the delay starts once for
            // each appearance.
            if (!targetObject.activeInHierarchy)
            {
                targetObject.SetActive(true);
                if (_delayedActivate)
                {
                    _waiting = true;
                    StartCoroutine(DelayedActivate());
                }
            }
        }
        // Runs on every Activate call, which can be every frame that Check picks activation, not
        // only when the state changes.
        var perFrameActions = targetObject.GetComponent<DoActionOnStateChangeWhileActive>();
        if (perFrameActions != null)
        {
            perFrameActions.DoAction();
        }
    }

    /// <summary>
    /// The object is active but its Image is disabled, so it stays invisible for _delayTime seconds
    /// (2 by default) before the Image comes back.
    /// </summary>
    private IEnumerator DelayedActivate()
    {
        var thisImage = targetObject.GetComponent<Image>();
        if (thisImage != null)
        {
            thisImage.enabled = false;
        }

        yield return new WaitForSeconds(_delayTime);
        if (thisImage != null)
        {
            thisImage.enabled = true;
        }
        _waiting = false;
    }
}
