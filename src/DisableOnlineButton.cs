/*
 * When enabled and the saved preferences show the app is unregistered or on the lite license,
 * greys out this Button and replaces its click behavior with a logging placeholder.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableOnlineButton : MonoBehaviour
{
    private Color disableColor = Color.grey;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("registered") != 1 || PlayerPrefs.GetString( "license_type") == "lite")
        {
            Button thisButton = GetComponent<Button>();
            thisButton.onClick.RemoveAllListeners();
            //this really should work, but doesnt seem to for some reason... had to brute force sort it
            for (int i = 0; i < thisButton.onClick.GetPersistentEventCount(); i++)
            {
                // Listeners set up in the inspector are not removed by RemoveAllListeners, so each
                // one is switched off by index.
                thisButton.onClick.SetPersistentListenerState(i, UnityEngine.Events.UnityEventCallState.Off);
            }
            thisButton.onClick.AddListener(DisabledButtonOnClick);
            thisButton.image.color = disableColor;
        }
    }

    private void DisabledButtonOnClick()
    {
        Debug.Log("Add disabled button function here");
    }
}
