// Stand-in for the colour picker plug-in: holds the current colour; a test or the host sets it as
// a person would pick it.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    [SerializeField] Color _color = Color.red;
    public Color CurrentColor { get { return _color; } set { _color = value; } }
}
