using UnityEngine;

public class JeoBoardHandler : MonoBehaviour
{
    bool initialized;


    //Runs if the Initialize function hasn't already run
    void Start()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    //Initializes the SceneScript
    public void Initialize()
    {
        initialized = true;
    }
}
