/*
 * Turns a click on a UI image that displays a camera's render into a physics raycast through that
 * camera, and sends "Clicked" to any hit object tagged Clickable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BoardRaycast : MonoBehaviour, IPointerClickHandler
{
    private RectTransform thisRect;

    public Camera portalCamera;

    // Start is called before the first frame update
    void Start()
    {
        thisRect = GetComponent<RectTransform>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 localCursor;

        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(thisRect, eventData.position, eventData.pressEventCamera, out localCursor))
        {
            Debug.Log("Did not click inside the Image");
            return;
        }

        // Shifts the point from pivot-relative to bottom-left-relative; in a 200x100 rect with a
        // centred pivot, a click at (0,0) becomes (100,50).
        localCursor += new Vector2(thisRect.rect.width * thisRect.pivot.x, thisRect.rect.height * thisRect.pivot.y);

        // Scales the point into the camera's pixel space; (100,50) in that rect with a 1920x1080
        // camera becomes (960,540).
        Ray ray = portalCamera.ScreenPointToRay(new Vector2(localCursor.x / thisRect.rect.width * portalCamera.pixelWidth, localCursor.y / thisRect.rect.height * portalCamera.pixelHeight));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            if(hit.transform.tag == "Clickable")
            {
                hit.transform.BroadcastMessage("Clicked");
            }
        }

    }
}
