/*
 * Ties another GameObject's active state to this one: enabling or disabling this object does the
 * same to other, when other is set.
 */
using UnityEngine;

public class BothActive : MonoBehaviour
{
    public GameObject other;

    public void SetActive(bool state)
    {
        if(other != null)
        {
            other.SetActive(state);
        }
        gameObject.SetActive(state);
    }

    public void OnEnable()
    {
        SetActive(true);
    }

    public void OnDisable()
    {
        SetActive(false);
    }
}
