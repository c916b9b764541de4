/*
 * Deactivates each GameObject in disabledObjects in one call.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableGameObjects : MonoBehaviour
{
    public GameObject[] disabledObjects;

    public void DisableAllObjects()
    {
        foreach(GameObject go in disabledObjects)
        {
            go.SetActive(false);
        }
    }
}
