/*
 * Turns a click on a UI rect that shows a camera's view into a physics raycast from that camera,
 * so board pieces rendered there can be picked. The click is converted to local rect coordinates,
 * shifted from pivot-relative to the bottom-left corner, scaled to the camera's pixel size, and
 * then cast. A hit object with BoardButtonScript gets SelectPiece, but only while the
 * GameplayManager phase is 1 and board clicks aren't paused.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Categories;

public class RayCast : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The camera reading for the basic gameplay visuals. When clicked, traces an invisible raycast the same way as a button click.
    /// </summary>
    public Camera portalCamera;

    RectTransform thisRect;

    // Use this for initialization
    void Start () 
    {
        thisRect = GetComponent<RectTransform>();
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 locationInRect;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(thisRect,
            eventData.position, eventData.pressEventCamera, out locationInRect))
        {
            Debug.Log("Did not click inside the Image");
        }
        else
        {
            // E.g. a 200 by 100 rect with a centre pivot maps local (0,0) to (100,50), which then
            // scales to the middle of the camera's pixels.
            locationInRect += new Vector2(thisRect.rect.width * thisRect.pivot.x,
                thisRect.rect.height * thisRect.pivot.y);
            if (GameplayManager.Instance.GamePhase == 1
                && GameplayManager.Instance.PauseBoardClick == false)
            {
                RaycastHit hit;
                if (Physics.Raycast(portalCamera.ScreenPointToRay(new Vector2(
                    locationInRect.x / thisRect.rect.width * portalCamera.pixelWidth,
                    locationInRect.y / thisRect.rect.height * portalCamera.pixelHeight)), out hit))
                {
                    BoardButtonScript hitbuttonscript = hit.transform.gameObject.GetComponent<BoardButtonScript>();
                    if (hitbuttonscript != null)
                    {
                        hitbuttonscript.SelectPiece();
                    }
                }
            }
        }
    }
}
