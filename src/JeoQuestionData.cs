/*
 * Question data that renders its page from the loaded PDF lazily, on the first request, and caches
 * the resulting texture, which is not serialized.
 */
using Paroxe.PdfRenderer;
using UnityEngine;

[System.Serializable]
public class JeoQuestionData : QuestionData
{
    public int pointValue = 100;
    public bool wagerQuestion = false;

    public int questionPage;
    [System.NonSerialized]
    protected Texture2D questionTexture;

    public int? connectedInfoPage;
    [System.NonSerialized]
    protected Texture2D infoTexture;

    public bool infoQuestion;

    public void SetQuestionTexture()
    {
        PDFDocument pdf = GeneralGameData.Instance.ThisPDF;

        PDFRenderer renderer = new PDFRenderer();

        questionTexture = renderer.RenderPageToTexture(pdf.GetPage(questionPage), 1920, 1080);

        // Pages at least 700 tall are flagged as info questions; the flag is only refreshed when
        // the page is rendered here, not when a texture is set directly.
        if(pdf.GetPageHeight(questionPage) >= 700)
        {
            infoQuestion = true;
        }
        else
        {
            infoQuestion = false;
        }
    }
    
    public void SetQuestionTexture(Texture2D thisTex)
    {
        questionTexture = thisTex;
    }

    public Texture2D GetQuestionTexture()
    {
        if (questionTexture == null)
            SetQuestionTexture();

        return questionTexture;
    }
}
