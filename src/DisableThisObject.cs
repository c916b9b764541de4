/*
 * Switches its own GameObject off on its first Start.
 */
using UnityEngine;

public class DisableThisObject : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
