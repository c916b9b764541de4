/*
 * Drives the registered ObjectStateHandlerBackend components. Awake prepares the StateManager
 * stack before any handler queries it, Start initializes each handler, and Update has every
 * non-null handler re-check its visibility each frame.
 */
using System.Linq;
using UnityEngine;
using Play;

namespace Backend
{
    public class ObjectStateManagerBackend : MonoBehaviour
    {
        
        [SerializeField]
        private State[] statesList;
        public ObjectStateHandlerBackend[] objects;

        void Awake()
        {
            StateManager.Setup();
        }
        void Start()
        {
            foreach (var obj in objects)
            {
                if (obj != null)
                {
                    obj.Initialize();
                }
            }
        }
        void Update()
        {
            // statesList is a copy of the stack that is visible in the Inspector; nothing in this
            // class reads it back.
            statesList = StateManager.GetStates().ToArray();

            foreach (var obj in objects)
            {
                if(obj != null)
                {
                    obj.Check();
                }
            }
        }
    }
}
