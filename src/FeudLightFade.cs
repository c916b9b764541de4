/*
 * Fades a UI Image between unlit and lit colours each frame according to a powered flag, and adds
 * two small types that group lights and describe a pulse. On and Off only flip the flag; Update
 * moves lux towards 1 or 0 at fadeRate per second and lerps the colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeudLightFade : MonoBehaviour
{
    [Header("Properties")]
    //Are we on?
    public bool powered = false;
    //at what rate?
    public float fadeRate;
    //What Color?
    public Image img;

    public Color lit;

    public Color unlit;

    [Range(0.0f, 1.0f)]
    public float lux;

    void Start() {
        img = GetComponent<Image>();
        img.color = unlit;
    }
    void Update()
    {
        if (powered)
        {
            FadeIn();
        }
        else
        {
            FadeOut();
        }
    }

    void FadeIn()
    {
        if (lux < 1.0f)
        {
            // lux can overshoot 1 by one frame's step, which Color.Lerp clamps; e.g. fadeRate 2 at
            // 60 fps adds about 0.033 per frame, reaching full brightness in half a second.
            lux += (Time.deltaTime *fadeRate);
            img.color = Color.Lerp(unlit, lit, lux);
        }
    }

    void FadeOut()
    {
        if (lux > 0.0f)
        {
            lux -= (Time.deltaTime * fadeRate);
            img.color = Color.Lerp(unlit, lit, lux);
        }
    }

    public void On() {
        powered = true;
    }

    public void Off() {
        powered = false;
    }
}


[System.Serializable]
public class Holder
{
    public List<FeudLightFade> grouping;
}

public class PulseProps
{
    /// <summary>
    /// oneShot runs a single sweep; with oneShot, endState decides whether the lights stay on
    /// afterwards.
    /// </summary>
    public bool oneShot;
    public bool endState;

    public PulseProps(bool oneShot, bool endState)
    {
        this.oneShot = oneShot;
        this.endState = endState;
    }
}
