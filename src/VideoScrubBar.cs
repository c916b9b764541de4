/*
 * Turns presses and drags on a fill image into seek requests. Each event maps the pointer's
 * horizontal position to a fraction from 0 to 1, fills the bar to it and passes it to videoWindow;
 * releasing the pointer clears videoWindow.scrubbing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VideoScrubBar : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /*Public Variable(s)
    ------------*/
    [SerializeReference]
    public ScrubBarInfterface videoWindow;
    public Image scrubImage;

    /*Function(s)
    ------------*/
    public void OnDrag(PointerEventData eventData)
    {
        TrySkip(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TrySkip(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        videoWindow.scrubbing = false;
    }

    public void TrySkip(PointerEventData eventData)
    {
        Vector2 localPoint;
        // A null camera suits a screen-space overlay canvas.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(scrubImage.rectTransform, eventData.position, null, out localPoint))
        {
            // InverseLerp clamps, so with xMin -100 and xMax 100 a local x of 50 gives 0.75, and
            // points past either end give 0 or 1.
            float position = Mathf.InverseLerp(scrubImage.rectTransform.rect.xMin, scrubImage.rectTransform.rect.xMax, localPoint.x);
            scrubImage.fillAmount = position;
            videoWindow.ScrubVideo(position);
        }
    }
}
