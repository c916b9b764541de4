using UnityEngine;

public class DisplayScript : MonoBehaviour
{
    public Camera operatorScreen;
    public bool sceneNeedsMultipleDisplays = false;

    static bool display1;
    #region Unity Specific Methods

    private void Start()
    {
        Screen.fullScreen = false;
        operatorScreen.targetDisplay = 0;

        Debug.Log("displays connected: " + Display.displays.Length);

        // if we have more than 1 displays and this script is in the right scene, make sure the second monitor is ACTUALLY ON!
        if (Display.displays.Length > 1 && sceneNeedsMultipleDisplays && !display1)
        {
            Display.displays[1].Activate();
            display1 = true;
        }
    }
    #endregion

}
