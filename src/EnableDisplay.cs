/*
 * On Start, leaves fullscreen and, when requested and that display exists, activates display
 * displayNumber at 1920×1080 and sets isShowingSecondScreen.
 */
using UnityEngine;

public class EnableDisplay : MonoBehaviour
{
    public bool turnOnSecondScreen;
    public bool isShowingSecondScreen;
    public int displayNumber;

    private void Start()
    {
        Screen.fullScreen = false;
        if (Display.displays.Length > displayNumber && turnOnSecondScreen)
        {
            Display.displays[displayNumber].SetParams(1920, 1080, 0, 0);
            Display.displays[displayNumber].Activate();
            isShowingSecondScreen = true;
        }
    }
}
