/*
 * Mirrors the thumbnail of the picker's selected theme into a preview image. OnEnable looks up the
 * selection through FindActiveButton, and Update swaps the sprite whenever the panel's
 * activeButton changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisualThemeSelectorThumbnail : MonoBehaviour
{
    private bool _isCustom;
    private int _builtInIndex;
    private string _customFolder;

    [SerializeField]
    private Image _thumbnail;
    private ThemeSelectorButton _activebutton;

    void Update()
    {
        // Compared by reference each frame, so a click in the picker is picked up on the next
        // frame.
        if(_activebutton != VisualThemeSelectorPanel.Instance.activeButton)
        {
            ChangeThumbnail(VisualThemeSelectorPanel.Instance.activeButton);
        }
    }

    void ChangeThumbnail(ThemeSelectorButton currentButton)
    {
        _activebutton = currentButton;
        _thumbnail.sprite = _activebutton.thumbnailImage.sprite;
    }

    private void OnEnable()
    {
        ThemeSelectorButton menuButton = VisualThemeSelectorPanel.Instance.FindActiveButton();

        if(menuButton != null)
        {
            ChangeThumbnail(menuButton);
        }
    }
}
