/*
 * Decides once in Start: shows the text when the app is not registered, or when it is registered
 * with a "lite" or empty license type and the game is not Jeopardy. In every other case the text
 * is hidden.
 */
using TMPro;
using UnityEngine;

public class OnlinePlayText : MonoBehaviour{
	public TextMeshProUGUI textObject;

	public void Start(){
		//don't show if playing online
	    if (PlayerPrefs.GetInt("registered") == 1)
	    {
	        if (PlayerPrefs.GetString("license_type") == "lite" || string.IsNullOrEmpty(PlayerPrefs.GetString("license_type")))
	        {
                //jeopardy/DD games can't be as live
	            if (GeneralGameData.Instance.GameType == GameTypes.Jeopardy)
	            {
	                textObject.gameObject.SetActive(false);
	            }
	            else
	            {
	                textObject.gameObject.SetActive(true);
                }
	        }
	        else
	        {
	          textObject.gameObject.SetActive(false);  
	        }
	    }
	    else
	    {
	        textObject.gameObject.SetActive(true);
        }
    }
}
