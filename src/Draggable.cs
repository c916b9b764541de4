/*
 * Lets a UI element be dragged by the pointer while staying inside boundsObject, and swaps the
 * cursor texture while the pointer is over it. OnDrag moves the element by the pointer delta and
 * then clamps it, so it never ends a drag frame outside the bounds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Draggable : MonoBehaviour, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    private RectTransform m_transform;
    public RectTransform boundsObject;

    public Texture2D cursorTexture;
    public CursorMode cursorMode;
    public Vector2 hotSpot = Vector2.zero;

    private void Start()
    {
        m_transform = GetComponent<RectTransform>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        RectTransform rt = m_transform;
        rt.position = rt.position + new Vector3(eventData.delta.x, eventData.delta.y);
        ClampToWindow(); // Move ClampToWindow here to get frame-by-frame drag solution
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // A null texture restores the default system cursor.
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }

    private void ClampToWindow() // Called by OnDrag.
    {
        Vector3 pos = m_transform.localPosition;

        // Limits come from the rect extents, assuming both rects share local space; e.g. bounds
        // min x -500 and own min x -50 allow local x down to -450.
        Vector3 minPosition = boundsObject.rect.min - m_transform.rect.min;
        Vector3 maxPosition = boundsObject.rect.max - m_transform.rect.max;

        pos.x = Mathf.Clamp(m_transform.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(m_transform.localPosition.y, minPosition.y, maxPosition.y);

        m_transform.localPosition = pos;
    }

    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
