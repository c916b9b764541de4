using UnityEngine;

/// <summary>
/// The scene's main canvas; SetInteract blocks its controls while a file dialog is open.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class MainCanvasScript : MonoBehaviour
{
    static MainCanvasScript _instance;

    void Awake()
    {
        _instance = this;
    }

    public static void SetInteract(bool interact)
    {
        if (_instance != null)
        {
            _instance.GetComponent<CanvasGroup>().interactable = interact;
        }
    }
}
