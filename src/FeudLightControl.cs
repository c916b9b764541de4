using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeudLightControl : MonoBehaviour
{
    //Initial State
    public enum LightType
    {
        Pulsing, //Show every other lightbulb, at a constant interval
        On, //Every light is turned on
        Off, //None of the lights are on
        SinglePulseOn, //All lights turned off, then turn every other light on
        SinglePulseOff, //Turn off every other light, ok?
    };

    public enum LightTarget
    {
        Both,
        Left,
        Right
    };

    public LightType lightType;
    public LightTarget lightTarget;

    [Header("Properties")]
    //Bulb Graphic
    public Sprite bulb;
    //Pulse Speed
    public float pulseSpeed;
    //Holding time at the end of the sequence
    public float betweenPulseHold;
    [TextArea(1, 3)]
    public string note;

    [Header("Right Side Lights")]
    //Right Side parent
    public GameObject rightSideParent;
    //all lights
    public List<Holder> rightLights;
    [HideInInspector]
    //every other segment, grouped together
    public List<Transform> rightHolders;

    [Header("Left Side Lights")]
    //Left Side parent
    public GameObject leftSideParent;
    //all lights
    public List<Holder> leftLights;
    [HideInInspector]
    //every other segment, grouped together
    public List<Transform> leftHolders;

    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform holder in rightSideParent.transform)
        {
            rightHolders.Add(holder);
        }//Right Holders now has every holder inside it

        for (int i = 0; i < rightHolders.Count; i++)
        { //This loop goes through the right side's holders
            foreach (Transform light in rightHolders[i])
            { //This loop goes through the child components of a holder and then assigns them to the rightLights list
                rightLights[i].grouping.Add(light.GetComponent<FeudLightFade>());
            }
        } //Done setting up the right side

        foreach (Transform holder in leftSideParent.transform)
        {
            leftHolders.Add(holder);
        }//Left Holders now has every holder inside it

        for (int i = 0; i < leftHolders.Count; i++)
        { //This loop goes through the left side's holders
            foreach (Transform light in leftHolders[i])
            { //This loop goes through the child components of a holder and then assigns them to the leftLights list
                leftLights[i].grouping.Add(light.GetComponent<FeudLightFade>());
            }
        } //Done setting up the left side
        AllLightsOn();
    }

    // Update is called once per frame
    void Update()
    {
        DebugInputs();
    }

    #region Master Methods
    //Use this to control the lighting before gameplay. Outside of gameplay, default is no pulsing
    void LightTrigger()
    { //This function will execute what is stored in this object's LightType property using the following lights
        switch (lightType)
        {
            case LightType.Pulsing:
                switch (lightTarget)
                {
                    case LightTarget.Both:
                        StartCoroutine(LeftSideFadeIn(new PulseProps(false, true)));
                        StartCoroutine(RightSideFadeIn(new PulseProps(false, true)));
                        break;

                    case LightTarget.Left:
                        StartCoroutine(LeftSideFadeIn(new PulseProps(false, true)));
                        break;

                    case LightTarget.Right:
                        StartCoroutine(RightSideFadeIn(new PulseProps(false, true)));
                        break;
                }
                break;

            case LightType.On:
                switch (lightTarget)
                {
                    case LightTarget.Both:
                        LeftSideOn();
                        RightSideOn();
                        break;

                    case LightTarget.Left:
                        LeftSideOn();
                        break;

                    case LightTarget.Right:
                        RightSideOn();
                        break;
                }
                break;

            case LightType.Off:
                switch (lightTarget)
                {
                    case LightTarget.Both:
                        LeftSideOff();
                        RightSideOff();
                        break;

                    case LightTarget.Left:
                        LeftSideOff();
                        break;

                    case LightTarget.Right:
                        RightSideOff();
                        break;
                }
                break;

            case LightType.SinglePulseOn:
                switch (lightTarget)
                {
                    case LightTarget.Both:
                        LeftSideOff();
                        RightSideOff();
                        StartCoroutine(LeftSideFadeIn(new PulseProps(true, true)));
                        StartCoroutine(RightSideFadeIn(new PulseProps(true, true)));
                        break;

                    case LightTarget.Left:
                        LeftSideOff();
                        StartCoroutine(LeftSideFadeIn(new PulseProps(true, true)));
                        break;

                    case LightTarget.Right:
                        RightSideOff();
                        StartCoroutine(RightSideFadeIn(new PulseProps(true, true)));
                        break;
                }
                break;

            case LightType.SinglePulseOff:
                switch (lightTarget)
                {
                    case LightTarget.Both:
                        StartCoroutine(LeftSideFadeIn(new PulseProps(true, false)));
                        StartCoroutine(RightSideFadeIn(new PulseProps(true, false)));
                        break;

                    case LightTarget.Left:
                        StartCoroutine(LeftSideFadeIn(new PulseProps(true, false)));
                        break;

                    case LightTarget.Right:
                        StartCoroutine(RightSideFadeIn(new PulseProps(true, false)));
                        break;
                }//This method will pulse the lights and end with all else turned off
                break;
        }
    }
    #endregion

    #region Right Specific Methods

    public void RightSideOn()
    {
        for (int i = 0; i < rightLights.Count; i++)
        {
            for (int j = 0; j < rightLights[i].grouping.Count; j++)
            {
                rightLights[i].grouping[j].GetComponent<FeudLightFade>().On();
            }
        }
    }

    public void RightSideOff()
    {
        for (int i = 0; i < rightLights.Count; i++)
        {
            for (int j = 0; j < rightLights[i].grouping.Count; j++)
            {
                rightLights[i].grouping[j].GetComponent<FeudLightFade>().Off();
            }
        }
    }

    //Pass in a way to tell us if our pingtype should be constant or only go once
    public void RightSidePing(bool lightHold)
    {
        RightSideOff();
        if (lightHold)
        {
            StartCoroutine(RightSideFadeIn(new PulseProps(true, true)));
        }
        else
        {
            StartCoroutine(RightSideFadeIn(new PulseProps(true, false)));
        }
    }

    IEnumerator RightSideFadeIn(PulseProps pp)
    {
        print(pp.oneShot.ToString() + pp.endState.ToString());
        for (int i = 0; i < rightLights.Count; i++)
        { //for right holders, turn it on
            for (int j = 0; j < rightLights[i].grouping.Count; j++)
            {
                //Turn on each light component, then wait
                rightLights[i].grouping[j].GetComponent<FeudLightFade>().On();
            }

            yield return new WaitForSeconds(pulseSpeed);
        }
        if (pp.oneShot)
        {
            if (!pp.endState)
            {
                RightSideOff();
            }
        }
        else
        {
            RightConstantHelper();
        }
    }

    void RightConstantHelper()
    {
        RightSideOff();
        StartCoroutine("RightPause", betweenPulseHold);
    }

    IEnumerator RightPause(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(RightSideFadeIn(new PulseProps(false, true)));
    }
    #endregion

    #region Left Specific Methods

    public void LeftSideOn()
    {
        for (int i = 0; i < leftLights.Count; i++)
        {
            for (int j = 0; j < leftLights[i].grouping.Count; j++)
            {
                leftLights[i].grouping[j].GetComponent<FeudLightFade>().On();
            }
        }
    }

    public void LeftSideOff()
    {
        for (int i = 0; i < leftLights.Count; i++)
        {
            for (int j = 0; j < leftLights[i].grouping.Count; j++)
            {
                leftLights[i].grouping[j].GetComponent<FeudLightFade>().Off();
            }
        }
    }

    //Pass in a way to tell us if our pingtype should be constant or only go once
    public void LeftSidePing(bool holdLight)
    {
        LeftSideOff();
        if (holdLight)
        {
            StartCoroutine(LeftSideFadeIn(new PulseProps(true, true)));
        }
        else
        {
            StartCoroutine(LeftSideFadeIn(new PulseProps(true, false)));
        }
    }

    IEnumerator LeftSideFadeIn(PulseProps pp)
    {
        for (int i = 0; i < leftLights.Count; i++)
        { //for left holders, turn it on
            for (int j = 0; j < leftLights[i].grouping.Count; j++)
            { //Turn on each light component, then wait
                leftLights[i].grouping[j].GetComponent<FeudLightFade>().On();
            }

            yield return new WaitForSeconds(pulseSpeed);
        }

        if (pp.oneShot)
        {
            if (!pp.endState)
            {
                LeftSideOff();
            }
        }
        else
        {
            LeftConstantHelper();
        }
    }

    void LeftConstantHelper()
    {
        LeftSideOff();
        StartCoroutine("LeftPause", betweenPulseHold);
    }

    IEnumerator LeftPause(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(LeftSideFadeIn(new PulseProps(false, true)));
    }

    #endregion

    #region Universal Methods

    public void AllLightsOff()
    {
        RightSideOff();
        LeftSideOff();
    }

    public void AllLightsOn()
    {
        RightSideOn();
        LeftSideOn();
    }

    public void AllLightsPulseOnce(bool lightHold = false)
    {
        if (lightHold)
        {
            RightSidePing(true);
            LeftSidePing(true);
        }
        else
        {
            RightSidePing(false);
            LeftSidePing(false);
        }
    }

    public void AllLightsPulseConstant()
    {
        StartCoroutine(RightSideFadeIn(new PulseProps(false, false)));
        StartCoroutine(LeftSideFadeIn(new PulseProps(false, false)));
    }

    #endregion
    void DebugInputs()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            LightTrigger();
        } //This one's for testing the inspector inputs

        if (Input.GetKeyDown(KeyCode.P))
        {
            RightSideOn();
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            RightSideOff();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            LeftSideOn();
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            LeftSideOff();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        { //Pulse Once Right
            StartCoroutine(RightSideFadeIn(new PulseProps(true, false)));
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        { //Pulse Once left
            StartCoroutine(LeftSideFadeIn(new PulseProps(true, false)));

        }
    }
}
