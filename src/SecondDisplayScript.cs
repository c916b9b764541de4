using UnityEngine;
//this script go on the second screen and handles turning it on
public class SecondDisplayScript : MonoBehaviour
{
	public bool turnOnSecondScreen;
	static bool display1Status;
	public bool isShowingSecondScreen;

    // Start is called before the first frame update
    void Start()
    {
		Screen.fullScreen = false;
		if (Display.displays.Length > 1 && turnOnSecondScreen && display1Status == false)
		{
			Display.displays[1].SetParams(1920, 1080,0,0);
			Display.displays[1].Activate();
			display1Status = true;
			isShowingSecondScreen = true;
		}
	}
}
