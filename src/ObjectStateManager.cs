using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Play;

public class ObjectStateManager : MonoBehaviour
{
    //won't update in Unity Inspector
    //because it's not serializable
    [SerializeField]
    private State[] statesList;

    public ObjectStateHandler[] objects;

    private void Awake()
    {
        StateManager.Setup();
    }

    void Start ()
    {
        foreach (ObjectStateHandler handler in objects)
        {
            //may have missing objects in scene
            if (handler != null)
            {
                handler.Initialize();
            }
        }
    }
	
	void Update ()
	{
        //won't update in Unity Inspector
        //because it's not serializable but displays debug info at editor run-time
        statesList = StateManager.GetStates().ToArray();

        //checks objects to see if their state was changed
		foreach (ObjectStateHandler handler in objects)
		{
            //may have missing objects in scene
            if (handler != null)
            {
                handler.Check();
            }
		}
        
        if (StateManager.ContainsState(State.ForceActions))
        {
            StartCoroutine(RemoveForceCheck());
        }
	}
    
    //quick frame delay to ensure all object handlers also get the ForceActions state
    IEnumerator RemoveForceCheck()
    {
        yield return new WaitForEndOfFrame();
        StateManager.PopState(State.ForceActions);
    }
}
