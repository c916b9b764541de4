/*
 * Applies the bulb sprite from the scene's FeudLightControl as the override sprite of each direct
 * child Image; Awake finds the controller first so Start can use it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetBulbIcon : MonoBehaviour
{

    private FeudLightControl lightControl;


    void Awake()
    {
        lightControl = GameObject.Find("FeudLightControl").GetComponent<FeudLightControl>();
    }

    void Start()
    {
        foreach (Transform item in transform)
        {
            item.GetComponent<Image>().overrideSprite = lightControl.bulb;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
