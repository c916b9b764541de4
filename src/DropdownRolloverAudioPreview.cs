/*
 * Placed on each dropdown item: hovering previews the audio theme at this item's position, and
 * leaving stops it. The index is the sibling index minus one, so the second sibling maps to theme
 * 0 and the first to -1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropdownRolloverAudioPreview : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private AudioThemeSetter audioTheme;
    private int index;

    private void Start()
    {
        index = gameObject.transform.GetSiblingIndex()-1;
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        audioTheme.PreviewAudio(index);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        audioTheme.StopAudio();
    }
}
