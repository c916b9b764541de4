/*
 * A preview panel for one backend question. Activate copies the question's slide into the panel,
 * sets the wager toggle, sizes the barcode mask and, when an info page is linked, builds that
 * page's sprite so ShowInfoSlide can swap between the two.
 */
using Backend;
using UnityEngine;
using UnityEngine.UI;

public class JeoWagerPanel : MonoBehaviour
{
    public Image slideImage;
    public Toggle wagerToggle;
    public JeoBackendPreviewButton previewButton;

    [SerializeField] private Vector2 infoSize;
    [SerializeField] private Vector2 normalSize;

    public RectMask2D barcodeMask;
    [SerializeField] private Button showInfoSlide;

    private Sprite _infoSlideSprite;

    public void Activate(JeoBackendPreviewButton thisButton)
    {
        previewButton = thisButton;
        slideImage.sprite = previewButton.questionImage.sprite;
        wagerToggle.isOn = thisButton.thisQuestion.wagerQuestion;
        // A negative paired index hides the wager toggle, though its value is still set from the
        // question above.
        if (thisButton.pairedQuestionIndex < 0)
        {
            wagerToggle.gameObject.SetActive(false);
        }
        else
        {
            wagerToggle.gameObject.SetActive(true);
        }

        // The mask is only enabled for info questions, and its size comes from one of the two
        // inspector vectors.
        barcodeMask.enabled = thisButton.thisQuestion.infoQuestion;
        RectTransform rect = barcodeMask.GetComponent<RectTransform>();
        if (thisButton.thisQuestion.infoQuestion)
        {
            rect.sizeDelta = infoSize;
        }
        else
        {
            rect.sizeDelta = normalSize;
        }

        // With no linked page the button is hidden and _infoSlideSprite keeps whatever an earlier
        // Activate built.
        if (previewButton.thisQuestion.connectedInfoPage != null)
        {
            showInfoSlide.gameObject.SetActive(true);

            Texture2D infoTexture =
                BackendManager.Instance.GetTextureFromPage(previewButton.thisQuestion.connectedInfoPage.Value,
                    null);

            Debug.Log(previewButton.thisQuestion.questionPage);
            Debug.Log(previewButton.thisQuestion.connectedInfoPage);

            _infoSlideSprite = Sprite.Create(infoTexture, new Rect(0, 0, infoTexture.width, infoTexture.height),
                new Vector2(.5f, .5f), 100f);
        }
        else
        {
            showInfoSlide.gameObject.SetActive(false);
        }


        SetActive(true);
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }

    public void SetWager(bool value)
    {
        previewButton.SetWager(value);
    }

    /// <summary>
    /// Switching back reads the preview button's image again, so it shows that button's current
    /// sprite.
    /// </summary>
    public void ShowInfoSlide(bool show)
    {
        if (show)
        {
            slideImage.sprite = _infoSlideSprite;
        }
        else
        {
            slideImage.sprite = previewButton.questionImage.sprite;
        }
    }
}
