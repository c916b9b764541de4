/*
 * Describes one slide by PDF page, type and sequence number. The texture is not serialized, so it
 * can be null, for example after deserialization or when constructed with no texture. In that case
 * GetTexture renders the page from the game's PDF at 1920 by 1080 and keeps the result.
 */
using RWP;
using Paroxe.PdfRenderer;
using UnityEngine;

[System.Serializable]
public class SlideData
{
	[System.NonSerialized]
	protected Texture2D slideTexture;
	public SlideType Type { get; set; }
	public int pageNumber { get; set; }
	public int sequenceNumber { get; set; }

	public SlideData(int page, SlideType _type, int sequence, Texture2D tex)
	{
		pageNumber = page;
		Type = _type;
		sequenceNumber = sequence;
		slideTexture = tex;

	}

	public void SetTexture()
	{
		PDFDocument PDF = GeneralGameData.Instance.ThisPDF;
		PDFRenderer renderer = new PDFRenderer();

		int width = 1920;
		int height = 1080;

		slideTexture = renderer.RenderPageToTexture(PDF.GetPage(pageNumber), width, height);
	}

	public void SetTexture(Texture2D thisTex)
	{
		slideTexture = thisTex;
	}

	public Texture2D GetTexture()
	{
		if (slideTexture == null)
			SetTexture();
		return slideTexture;
	}

}
