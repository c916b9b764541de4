/*
 * Writes the number of displays Unity reports into debugText every frame, so the label follows
 * changes while running.
 */
using UnityEngine;
using TMPro;

public class ExtendedDisplayDebug : MonoBehaviour
{
    public TextMeshProUGUI debugText;
    public TextMeshProUGUI debugText2;
    public TextMeshProUGUI debugText3;
    public TextMeshProUGUI debugText4;

    public GameObject secondScreen;

    // Update is called once per frame
    void Update()
    {
        debugText.text = "Detected Displays: " + Display.displays.Length;
    }
}
