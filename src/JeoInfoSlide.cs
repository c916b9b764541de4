/*
 * Each time it is enabled, renders the PDF page linked to the current question as its info page
 * and shows that page in the image.
 */
using Categories;

using Paroxe.PdfRenderer;
using UnityEngine;
using UnityEngine.UI;

public class JeoInfoSlide:MonoBehaviour
{
    [SerializeField] private Image imageObject;


    public void OnEnable()
    {
        SetupInfoSlide();
    }

    public void SetupInfoSlide()
    { 
        // Nothing changes when there is no game manager or the question has no linked info page,
        // so the previous sprite stays.
        if(JeoGameManager.Instance == null) return;
        if (!JeoGameManager.Instance.currentQuestion.connectedInfoPage.HasValue)return;
        int pageNumber = JeoGameManager.Instance.currentQuestion.connectedInfoPage.Value;
        var pdf = GeneralGameData.Instance.ThisPDF;
        PDFRenderer renderer = new PDFRenderer();
        Texture2D questiontexture = renderer.RenderPageToTexture(pdf.GetPage(pageNumber), 1024,1024);
        Sprite newQuestionSprite = Sprite.Create(questiontexture, new Rect(0, 0, questiontexture.width, questiontexture.height), new Vector2(.5f,.5f),100f);
        imageObject.sprite = newQuestionSprite;

    }

}
