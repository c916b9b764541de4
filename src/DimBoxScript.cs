/*
 * Parents this box under a given UI object, keeping local values, and centres it with the parent's
 * sizeDelta.
 */
using UnityEngine;

public class DimBoxScript : MonoBehaviour
{

    public void SetTransform(GameObject parent)
    {
        transform.SetParent(parent.transform, false);

        RectTransform parentRT = parent.GetComponent<RectTransform>();
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0,0);
        rt.sizeDelta = parentRT.sizeDelta;
    }
}
