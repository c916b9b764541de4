/*
 * Shows or hides one target GameObject according to which game states are on the StateManager
 * stack. Initialize points the handler at its own GameObject when no target was set, and Check
 * compares four state lists against the stack; ObjectStateManagerBackend calls Check on every
 * handler each frame. Hide rules are tested first and win over show rules, and when neither
 * matches the object is left as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using Play;

namespace Backend
{
    public class ObjectStateHandlerBackend : MonoBehaviour
    {
        
        [SerializeField]
        private GameObject targetObject;
        [SerializeField]
        private List<State> activeStates;
        [SerializeField]
        private List<State> inactiveStates;
        [SerializeField]
        private List<State> onlyActiveStates;
        [SerializeField]
        private List<State> onlyInactiveStates;
        private bool _initialized;

        public virtual void Initialize()
        {
            // The guard lets Initialize be called from both the manager's Start and this
            // component's own Start without redoing work.
            if (_initialized == false)
            {
                if (targetObject == null)
                {
                    targetObject = gameObject;
                }

                _initialized = true;
            }
        }
        private void Start()
        {
            Initialize();
        }
        public virtual void Check()
        {
            // A list only counts when it is non-empty, since an empty list never intersects the
            // stack and its negated test would otherwise fire. Example: with onlyActiveStates =
            // [X], the object is hidden while X is absent and shown once X is pushed.
            if ((StateManager.ContainsState(inactiveStates) && inactiveStates.Count != 0)
                ||
                ((StateManager.ContainsState(onlyActiveStates) == false && onlyActiveStates.Count != 0) ||
                (StateManager.ContainsState(onlyInactiveStates) && onlyInactiveStates.Count != 0))
               )
            {
                Deactivate();
            }
            else if
                ((StateManager.ContainsState(activeStates) && activeStates.Count != 0)
                ||
                ((StateManager.ContainsState(onlyActiveStates) && onlyActiveStates.Count != 0) ||
                (StateManager.ContainsState(onlyInactiveStates) == false && onlyInactiveStates.Count != 0))
                )
            {
                Activate();
            }
        }
        public virtual void Deactivate()
        {
            if (targetObject.activeInHierarchy)
            {
                targetObject.SetActive(false);
            }
        }

        public virtual void Activate()
        {
            if (targetObject.activeInHierarchy == false)
            {
                targetObject.SetActive(true);
            }

        }
    }
}
