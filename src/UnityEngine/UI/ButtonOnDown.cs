/*
 * Button that adds an onDown event property of the same type as onClick.
 */
namespace UnityEngine.UI
{
    public class ButtonOnDown : Button
    {
        public ButtonClickedEvent onDown { get; set; } = new ButtonClickedEvent();

        public override void OnPointerDown(EventSystems.PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (IsActive() && IsInteractable()) onDown.Invoke();
        }
    }
}
