/*
 * Holds a text target, a bold label prefix and an on switch for a build date readout.
 */
using TMPro;
using UnityEngine;

[ExecuteInEditMode]
public class BuildNumberUpdater : MonoBehaviour
{
    public TextMeshProUGUI thisText;
    public string constantText = "<b>build date:</b>  ";
    public bool updateOn = true;
}
