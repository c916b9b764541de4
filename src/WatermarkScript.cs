/*
 * Decides at Start whether the watermark shows, based on PlayerPrefs and the game type. Registered
 * copies hide it unless the license type is lite and the game is not Jeopardy. Unregistered copies
 * always show it outside Jeopardy, and in Jeopardy show it only for a lite or empty license type.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatermarkScript : MonoBehaviour
{
    public Image watermark;

    public void Start()
    {
        if (PlayerPrefs.GetInt("registered") == 1)
        {
            if (PlayerPrefs.GetString("license_type") != "lite" || GeneralGameData.Instance.GameType == GameTypes.Jeopardy)
            {
                watermark.gameObject.SetActive(false);
            }
            else
            {
                watermark.gameObject.SetActive(true);
            }
        }
        else
        {
            if (GeneralGameData.Instance.GameType == GameTypes.Jeopardy)
            {
                if (PlayerPrefs.GetString("license_type") == "lite" || string.IsNullOrEmpty(PlayerPrefs.GetString("license_type")))
                {
                    watermark.gameObject.SetActive(true);
                }
                else
                {
                    watermark.gameObject.SetActive(false);
                }
            }
            else
            {
                watermark.gameObject.SetActive(true);
            }
        }
    }
}
