/*
 * Controls a card that shows a line of text, an image or both, which callers switch on and off
 * with Activate and fill through the setters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FinalCardScript : MonoBehaviour
{
    public TextMeshProUGUI finalText;
    public Image finalImage;
    public Sprite finalCategoryBackground;

    public bool Activated;
    
    void Start()
    {

    }

    public void Activate(bool toggleTo)
    {
        gameObject.SetActive(toggleTo);
        // Each direct child is toggled as well as this object; grandchildren keep their own state.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).gameObject.SetActive(toggleTo);
        }
    }

    /// <summary>
    /// hideState 0 shows both text and image, 1 hides the text, and any other value hides the
    /// image; the text is assigned even when it is hidden.
    /// </summary>
    public void SetCardText(string cardText, int hideState = 0)
    {
        if (hideState == 0)
        {
            finalText.enabled = true;
            finalImage.enabled = true;
        }
        else if(hideState == 1)
        {
            finalText.enabled = false;
            finalImage.enabled = true;
        }
        else
        {
            finalText.enabled = true;
            finalImage.enabled = false;
        }

        finalText.text = cardText;
    }

    public void SetCardImage(Texture2D cardTexture)
    {
        finalImage.enabled = true;
        finalImage.sprite = Sprite.Create(cardTexture, new Rect(0, 0, cardTexture.width, cardTexture.height), new Vector2(0.5f, 0.5f), 100f);
    }

    public void SetTextPosition(Vector2 thisPosition)
    {
        finalText.GetComponent<RectTransform>().anchoredPosition = thisPosition;
    }
}
