/*
 * Forwards clicks on a UI image to objects seen through a camera. The pointer is mapped into this
 * rect, scaled to the target canvas's size and cast as a ray from targetCam against the UI layer.
 * A press fires a ButtonOnDown's event at once, and a click fires a regular Button unless the hit
 * object also has a ButtonOnDown, so one object is not triggered twice.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIRaycast : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    public GraphicRaycaster targetCanvas;
    public RectTransform thisCanvas;

    private RectTransform thisRect;

    public Camera targetCam;

    void Start()
    {
        thisRect = GetComponent<RectTransform>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 localCursor;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(thisRect, eventData.position,
            eventData.pressEventCamera, out localCursor))
        {
            Debug.Log("Did not click inside the Image");
            return;
        }

        // Adjust local cursor to be relative to bottom left of rect
        localCursor += new Vector2(thisRect.rect.width * thisRect.pivot.x, thisRect.rect.height * thisRect.pivot.y);

        // Adjust cursor position to be relative to canvas
        RectTransform canvasRect = targetCanvas.GetComponent<RectTransform>();
        // Scales each axis by the size ratio; a 400x300 rect over a 1920x1080 canvas maps local
        // (200, 150) to (960, 540), and the result is then used as a screen point for the camera.
        localCursor = localCursor * (canvasRect.sizeDelta / thisRect.sizeDelta);

        RaycastHit hit;

        // Hits are limited to the UI layer; when nothing is hit, nothing happens.
        if (Physics.Raycast(targetCam.ScreenPointToRay(localCursor), out hit, Mathf.Infinity, LayerMask.GetMask("UI")))
        {
            // Only the first ButtonOnDown found on the hit object or its children is invoked.
            ButtonOnDown buttonOnDown = hit.transform.gameObject.GetComponentInChildren<ButtonOnDown>();

            if (buttonOnDown != null)
            {
                buttonOnDown.onClick.Invoke();
            }
            
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 localCursor;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(thisRect, eventData.position,
            eventData.pressEventCamera, out localCursor))
        {
            Debug.Log("Did not click inside the Image");
            return;
        }

        // Adjust local cursor to be relative to bottom left of rect
        localCursor += new Vector2(thisRect.rect.width * thisRect.pivot.x, thisRect.rect.height * thisRect.pivot.y);

        // Adjust cursor position to be relative to canvas
        RectTransform canvasRect = targetCanvas.GetComponent<RectTransform>();
        localCursor = localCursor * (canvasRect.sizeDelta / thisRect.sizeDelta);

        RaycastHit hit;

        if(Physics.Raycast(targetCam.ScreenPointToRay(localCursor), out hit, Mathf.Infinity, LayerMask.GetMask("UI")))
        {
            if (hit.transform.gameObject.GetComponentInChildren<ButtonOnDown>() != null)
            {
                return;
            }

            Button button = hit.transform.gameObject.GetComponentInChildren<Button>();

            if(button != null)
            {
                button.onClick.Invoke();
            }
         
        }
    }

}
