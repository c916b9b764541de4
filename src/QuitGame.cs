using UnityEngine;

public class QuitGame : MonoBehaviour {
	static bool allowQuit = false;
    static GameObject confirmWindow = null;

    /// <summary>
    /// Confirmation window shown when the application tries to quit
    /// </summary>
    [SerializeField]
    GameObject setConfirmWindow;

    void Start()
    {
        if (setConfirmWindow != null)
        {
            confirmWindow = setConfirmWindow;
        }
    }

    public void EditCurrentGame()
    {
        Utility.EditCurrentGame();
    }

    public void Quit()
    {
        allowQuit = true;
        Utility.Quit();
    }

	/// <summary>
	/// Saves the game data and quits the application
	/// </summary>
	public void SaveQuit()
	{
		allowQuit = true;
		Utility.SaveQuit();
	}
    
    /// <summary>
    ///     Saves game and returns back to the title while not resetting the setup
    /// </summary>
    public void SaveReturnToTitle()
    {
        Utility.SaveReturnToTitle();
    }

    /// <summary>
    ///     Loads the title screen and resets teams and settings
    /// </summary>
    public void GoToTitle()
    {
        Utility.TitleScreenButton();
    }


	/// <summary>
	/// Closes down the confirmation window without quitting the application
	/// </summary>
	public void CancelQuit()
	{
		allowQuit = false;
        //Reset current confirmation window page
        if (setConfirmWindow != null)
        {
            setConfirmWindow.gameObject.SetActive(false);
        }
    }

	static bool WantsToQuit ()
	{
		if (confirmWindow != null)
		{
			if (!allowQuit)
			{
				confirmWindow.SetActive (true);
			}
			return allowQuit;
		}

		return true;
	}

    /// <summary>
    ///     Overriding the quit prompts with a question window to prevent the game to quit outright. Passes through confirm
    ///     button from there due to below though.
    /// </summary>
	[RuntimeInitializeOnLoadMethod]
	static void RunOnStart() {
		Application.wantsToQuit += WantsToQuit;
    }
}
