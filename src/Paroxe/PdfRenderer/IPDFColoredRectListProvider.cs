/*
 * Declares a provider that returns a list of colored rectangles for a given PDF page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Paroxe.PdfRenderer
{
	public interface IPDFColoredRectListProvider
	{
		IList<PDFColoredRect> GetBackgroundColoredRectList(PDFPage page);
	}
}
