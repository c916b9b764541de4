/*
 * Button hook that toggles the PreviewWindow state on the global state stack.
 */
using UnityEngine;
using Play;

public class PreviewWindow : MonoBehaviour
{
    public void TogglePreviewWindow()
    {
        StateManager.ToggleState(State.PreviewWindow);
    }
}
