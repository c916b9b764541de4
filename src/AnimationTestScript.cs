/*
 * Renders every page of a PDF in StreamingAssets into a sprite once at start, then cycles those
 * sprites on the attached Image at ten frames per second.
 */
using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using System.IO;

public class AnimationTestScript : MonoBehaviour
{
    public string fileName;

    private Sprite[] sprites;
    Image thisImage;

    // Start is called before the first frame update
    void Start()
    {
        thisImage = GetComponent<Image>();

        var pdf = new PDFRenderer();
        var doc = new PDFDocument(Path.Combine(Application.streamingAssetsPath, fileName));
        var pageCount = doc.GetPageCount();
        sprites = new Sprite[pageCount];

        for (int i = 0; i < pageCount; ++i)
        {
            var texture = pdf.RenderPageToTexture(doc.GetPage(i));
            sprites[i] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // The frame index advances ten times per second and wraps over the page count; for
        // example, at 1.25 s with 5 pages, (int)12.5 = 12 and 12 % 5 shows page 2.
        thisImage.sprite = sprites[(int)(Time.time * 10) % sprites.Length];
    }
}
