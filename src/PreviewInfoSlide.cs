/*
 * Shows the wager panel's info slide only while the pointer is held down on this object, and
 * restores the question slide on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PreviewInfoSlide : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private JeoWagerPanel _wagerPanel;

    public void OnPointerDown(PointerEventData data)
    {
        _wagerPanel.ShowInfoSlide(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _wagerPanel.ShowInfoSlide(false);
    }
}
