/*
 * Base data for one question: the PDF page it shows, a texture of that page rendered on demand,
 * and flags that decide whether it is available.
 */
using System;
using Paroxe.PdfRenderer;
using UnityEngine;

[Serializable]
public abstract class QuestionData
{
    public int displayPageNumber;

    //rendered lazily from the game's PDF page
    [NonSerialized]
    protected Texture2D displayTexture;

    [NonSerialized]
    public bool hasBeenUsed;

    protected bool _isAvailable;

    public int CurrentSequenceOrderInGame { get; set; }

    public bool IsUsed { get; set; }

    public bool isAvailable
    {
        get
        {
            // hasBeenUsed is tested last, so it overrides IsUsed. With both true the result is
            // false; with neither, the last stored value is returned.
            if (IsUsed)
            {
                _isAvailable = true;
            }

            if (hasBeenUsed)
            {
                _isAvailable = false;
            }

            return _isAvailable;
        }
        protected set { _isAvailable = value; }
    }

    public virtual bool CheckDone()
    {
        return true;
    }

    public void SetTexture()
    {
        var document = GeneralGameData.Instance.ThisPDF;
        var renderer = new PDFRenderer();
        // Renders the page from the game's loaded PDF at 1920x1080.
        displayTexture = renderer.RenderPageToTexture(document.GetPage(displayPageNumber), 1920, 1080);
    }

    public void SetTexture(Texture2D thisTex)
    {
        displayTexture = thisTex;
    }

    public Texture2D GetDisplayTexture()
    {
        // Renders only on the first request; later calls reuse the cached texture unless
        // SetTexture replaces it.
        if (displayTexture == null)
        {
            SetTexture();
        }

        return displayTexture;
    }
}
