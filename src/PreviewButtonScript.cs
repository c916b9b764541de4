/*
 * Holds a preview button's images; on start it turns the highlight red and hides the disabled
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewButtonScript : MonoBehaviour
{
    public Image highlight;
    public Image questionImage;

    public bool done;

    public Image disabledOverlay;

    // Use this for initialization
    private void Start()
    {
        highlight.color = Color.red;
        disabledOverlay.gameObject.SetActive(false);
    }
}
