/*
 * Controls a team's glow image. Assign hides it, StartBlink and DisableGlow show or hide it, and
 * the Blink coroutine toggles it a set number of times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreGlowScript : MonoBehaviour
{
    public int teamNumber;

    private bool blinking = false;
    public float blinkOnDuration = 10.0f / 60;
    public float blinkOffDuration = 10.0f / 60;
    public int blinkTarget = 3;

    Image glowImage;

    public void Assign(int team)
    {
        teamNumber = team;
        // blinkTarget counts on/off changes rather than full blinks, so 3 becomes 6; it doubles on
        // every Assign call, so a second Assign makes it 12.
        blinkTarget *= 2;

        glowImage = gameObject.GetComponent<Image>();
        glowImage.enabled = false;
    }

    public void StartBlink()
    {
        glowImage.enabled = true;
    }

    public void DisableGlow()
    {
        glowImage.enabled = false;
    }

    public IEnumerator Blink()
    {
        int blinks = 0;
        float elapsedTime = 0;

        blinking = true;

        while(blinking)
        {
            elapsedTime += Time.deltaTime;

            // Each change resets the timer; with 10/60 s durations and a target of 6, starting
            // visible, the loop ends after about one second with the image visible.
            if (glowImage.enabled)
            {
                if (elapsedTime >= blinkOnDuration)
                {
                    glowImage.enabled = false;
                    elapsedTime = 0;
                    blinks++;
                }
            }
            else
            {
                if (elapsedTime >= blinkOffDuration)
                {
                    glowImage.enabled = true;
                    elapsedTime = 0;
                    blinks++;
                }
            }
            
            if(blinks >= blinkTarget)
            {
                blinking = false;
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
