using UnityEngine;
using UnityEngine.UI;

public class DisplayDebug : MonoBehaviour
{
    public Text textmesh;
    // Start is called before the first frame update
    void Start()
    {
        textmesh.text = Display.displays.Length.ToString();
    }

    public void ForceSecondMonitor()
    {
        Display.displays[1].Activate();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
