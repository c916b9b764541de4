// Stand-in for the parts of the Paroxe PDF renderer plug-in that src/Paroxe does not hold:
// PDFDocument (which reads its file once, when it is opened), PDFPage and PDFRenderer render real
// pages through Docnet.Core (pdfium) onto a white background, at the sizes asked for; the link,
// bookmark and action types carry what a document gives them.
using System;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFDocument : IDisposable
    {
        // The file's bytes, read once when the document is opened; its pages render from them.
        readonly byte[] m_Bytes;
        readonly string m_Password;
        readonly Vector2[] m_PageSizes = new Vector2[0];

        public PDFDocument(string filePath) : this(filePath, null) { }
        public PDFDocument(string filePath, string password)
        {
            m_Password = password;
            try
            {
                m_Bytes = System.IO.File.ReadAllBytes(filePath);
                using IDocReader reader = Open(1.0);
                m_PageSizes = new Vector2[reader.GetPageCount()];
                for (int i = 0; i < m_PageSizes.Length; i++)
                    using (IPageReader page = reader.GetPageReader(i)) m_PageSizes[i] = new Vector2(page.GetPageWidth(), page.GetPageHeight());
                IsValid = true;
            }
            catch (Exception) { IsValid = false; }
        }

        internal IDocReader Open(double scale)
        {
            return string.IsNullOrEmpty(m_Password) ? DocLib.Instance.GetDocReader(m_Bytes, new PageDimensions(scale))
                : DocLib.Instance.GetDocReader(m_Bytes, m_Password, new PageDimensions(scale));
        }

        public bool IsValid { get; private set; }
        public int GetPageCount() { return m_PageSizes.Length; }
        public PDFPage GetPage(int pageIndex) { return new PDFPage(this, pageIndex); }
        public Vector2 GetPageSize(int pageIndex) { return m_PageSizes[pageIndex]; }
        public float GetPageWidth(int pageIndex) { return m_PageSizes[pageIndex].x; }
        public float GetPageHeight(int pageIndex) { return m_PageSizes[pageIndex].y; }
        public void Dispose() { }
    }

    public class PDFPage
    {
        public PDFPage(PDFDocument document, int pageIndex) { Document = document; PageIndex = pageIndex; }
        public PDFDocument Document { get; private set; }
        public int PageIndex { get; private set; }
    }

    public class PDFRenderer : IDisposable
    {
        // The page at its own size in points.
        public Texture2D RenderPageToTexture(PDFPage page)
        {
            Vector2 size = page.Document.GetPageSize(page.PageIndex);
            return RenderPageToTexture(page, Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
        }

        // The page stretched to width x height pixels.
        public Texture2D RenderPageToTexture(PDFPage page, int width, int height)
        {
            Vector2 size = page.Document.GetPageSize(page.PageIndex);
            byte[] bgra;
            int w, h;
            using (IDocReader reader = page.Document.Open(Math.Max(width / size.x, height / size.y)))
            using (IPageReader pageReader = reader.GetPageReader(page.PageIndex))
            {
                bgra = pageReader.GetImage();
                w = pageReader.GetPageWidth();
                h = pageReader.GetPageHeight();
            }
            var pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int sx = Math.Min(w - 1, x * w / width), sy = Math.Min(h - 1, (height - 1 - y) * h / height);
                    int s = (sy * w + sx) * 4;
                    int a = bgra[s + 3];
                    pixels[y * width + x] = new Color32(Blend(bgra[s + 2], a), Blend(bgra[s + 1], a), Blend(bgra[s], a), 255);
                }
            var texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            texture.SetPixels32(pixels);
            texture.Apply();
            return texture;
        }

        static byte Blend(int channel, int alpha) { return (byte)((channel * alpha + 255 * (255 - alpha)) / 255); }
        public void Dispose() { }
    }

    public class PDFDest
    {
        public PDFDest(int pageIndex) { PageIndex = pageIndex; }
        public int PageIndex { get; private set; }
    }

    public class PDFAction
    {
        public enum ActionType { Unsupported, GoTo, RemoteGoTo, Uri, Launch }
        readonly ActionType m_Type;
        readonly PDFDest m_Dest;
        readonly string m_Path;
        public PDFAction(ActionType type, PDFDest dest, string path) { m_Type = type; m_Dest = dest; m_Path = path; }
        public ActionType GetActionType() { return m_Type; }
        public PDFDest GetDest() { return m_Dest; }
        public string GetFilePath() { return m_Path; }
        public string GetURIPath() { return m_Path; }
    }

    public class PDFBookmark
    {
        readonly PDFDest m_Dest;
        readonly PDFAction m_Action;
        public PDFBookmark(PDFDest dest, PDFAction action) { m_Dest = dest; m_Action = action; }
        public PDFDest GetDest() { return m_Dest; }
        public PDFAction GetAction() { return m_Action; }
    }

    public class PDFLink
    {
        readonly PDFDest m_Dest;
        readonly PDFAction m_Action;
        public PDFLink(PDFDest dest, PDFAction action) { m_Dest = dest; m_Action = action; }
        public PDFDest GetDest() { return m_Dest; }
        public PDFAction GetAction() { return m_Action; }
    }

    public struct PDFColoredRect
    {
        public Rect pageRect;
        public Color color;
    }

    public interface IPDFDeviceActionHandler
    {
        void HandleGotoAction(IPDFDevice device, int pageIndex);
        string HandleRemoteGotoActionPathResolving(IPDFDevice device, string resolvedPath);
        string HandleRemoteGotoActionPasswordResolving(IPDFDevice device, string resolvedPath);
        void HandleRemoteGotoActionResolved(IPDFDevice device, PDFDocument document, int pageIndex);
        void HandleRemoteGotoActionUnresolved(IPDFDevice device, string resolvedPath);
        void HandleUriAction(IPDFDevice device, string uri);
        void HandleLaunchAction(IPDFDevice device, string filePath);
    }

    public interface IPDFDevice
    {
        IPDFDeviceActionHandler BookmarksActionHandler { get; set; }
        IPDFDeviceActionHandler LinksActionHandler { get; set; }
    }
}
