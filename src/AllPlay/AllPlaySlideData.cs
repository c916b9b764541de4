/*
 * Describes one PDF page of a question: its type, answers and page index and, for video pages, a
 * file name and rectangle. The rendered texture is not serialized and is rendered again on demand
 * from the current PDF.
 */
using System;
using Backend;
using UnityEngine;

namespace AllPlay
{
    [Serializable]
    public class AllPlaySlideData
    {
        [NonSerialized]
        Texture2D slideTexture;

        public AllPlaySequenceType SequenceType { get; set; }
        public int AnswerCount { get; set; }
        public int CorrectAnswer { get; set; }
        public int pageNumber { get; set; }

        public int sequenceNumber { get; set; }

        public string VideoFileName { get; set; }
        public float VideoCoordX { get; set; }
        public float VideoCoordY { get; set; }
        public float VideoCoordW { get; set; }
        public float VideoCoordH { get; set; }
        

        public AllPlaySlideData(int page, int answers, int correct, AllPlaySequenceType type, int sequence, Texture2D tex, float xPos, float yPos, float wSize, float hSize, string videoName = null)
        {
            pageNumber = page;
            CorrectAnswer = correct;
            AnswerCount = answers;
            SequenceType = type;
            sequenceNumber = sequence;
            slideTexture = tex;

            // Without a video name the video fields keep their defaults: null and zeros.
            if(videoName != null)
            {
                VideoFileName = videoName;
                VideoCoordX = xPos;
                VideoCoordY = yPos;
                VideoCoordW = wSize;
                VideoCoordH = hSize;
            }
        }

        public void SetTexture()
        {
            int targetWidth = 1920;
            int targetHeight = 1080;
            
            var pdfDoc = GeneralGameData.Instance.ThisPDF;
            var pdfRender = new Paroxe.PdfRenderer.PDFRenderer();
            
            // Renders the stored page of the shared PDF at 1920x1080, replacing any texture held
            // before.
            slideTexture = pdfRender.RenderPageToTexture(pdfDoc.GetPage(pageNumber), targetWidth, targetHeight);
        }

        public void SetTexture(Texture2D thisTex)
        {
            slideTexture = thisTex;
        }

        public Texture2D GetTexture()
        {
            // Renders lazily, e.g. on first use after a saved game is loaded.
            if(slideTexture == null)
            {
                SetTexture();
            }

            return slideTexture;
        }
    }
}
