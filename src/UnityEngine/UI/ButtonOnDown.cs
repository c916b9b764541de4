/*
 * Button that adds an onDown event property of the same type as onClick.
 */
namespace UnityEngine.UI
{
    public class ButtonOnDown : Button
    {
        public ButtonClickedEvent onDown { get; set; }
    }
}
