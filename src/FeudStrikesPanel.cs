/*
 * Shows the current strike count with matching strike images, then hides the panel after
 * displaySeconds. SetStrikes takes a 1-based count and turns on images 0 through count-1, then
 * restarts the hide timer. A count of zero or less turns every image off and starts no timer.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class FeudStrikesPanel : MonoBehaviour
{
    public GameObject[] strikeImages;
    public TextMeshProUGUI strikeCounter;

    public int displaySeconds = 3;

    public void SetStrikes(int strikes)
    {
        // Converts the count to the 0-based index of the last image; e.g. 3 strikes becomes 2,
        // lighting images 0 to 2 while the counter still shows 3.
        strikes--;

        Debug.Log(strikes);
        strikeCounter.text = (strikes+1).ToString();

        if (strikes < 0)
        {
            for (int i = 0; i < strikeImages.Length; i++)
            {
                strikeImages[i].SetActive(false);
            }
        }
        else
        {
            // Images beyond the count are not switched off here, only on a zero or negative count.
            for (int i = 0; i <= strikes; i++)
            {
                if (!strikeImages[i].activeSelf)
                {
                    strikeImages[i].SetActive(true);
                }
            }
            gameObject.SetActive(true);
            // Stopping the running countdown means each new strike gets the full display time.
            StopAllCoroutines();
            StartCoroutine(HidePanel());
        }
    }

    IEnumerator HidePanel()
    {
        bool waiting = true;
        float currentTime = 0;

        while(waiting)
        {
            currentTime += Time.deltaTime;
            if(currentTime >= displaySeconds)
            {
                waiting = false;
            }
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
}
