/*
 * Tests for the developer tools and the PDF action helper. Each test writes small PDFs under Dir
 * with TestPdf.Write, adds components through the EngineTest base, calls Start, and steps frames
 * with Engine.Frame. The PDF content streams are plain filled rectangles, so each expected result
 * can be worked out from their coordinates. The link test records every handler callback in order
 * in a nested Device, so its assertion checks both which handlers run and their sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using Xunit;

namespace Program.Tests
{
    // The tools a developer runs from the editor, and the PDF link helper.
    public class ToolTests : EngineTest
    {
        [Fact]
        public void DigitRecognitionClassifiesARenderedDigit()
        {
            string pdf = Path.Combine(Dir, "digits.pdf");
            // Each key is the digit expected from the page drawn by its content stream. Keys and
            // Values of a Dictionary enumerate in the same order, so page i holds the stream of
            // key ElementAt(i).
            var digits = new Dictionary<int, string>
            {
                [1] = "0 0 0 rg 470 170 20 200 re f",
                [7] = "0 0 0 rg 400 350 160 20 re f 540 170 20 180 re f",
                [4] = "0 0 0 rg 520 170 20 200 re f 400 230 140 20 re f 400 250 20 90 re f",
            };
            TestPdf.Write(pdf, new string[3], digits.Values.ToArray());
            var tool = Add<DigitRecognition>();
            tool.documentPath = pdf;
            Start();
            for (int page = 0; page < digits.Count; page++)
            {
                // The test expects that raising testFunction and stepping one frame fills
                // testResult for pageToCheck.
                tool.pageToCheck = page;
                tool.testFunction = true;
                Engine.Frame();
                Assert.Equal(digits.Keys.ElementAt(page), tool.testResult);
            }
        }

        [Fact]
        public void ImagePositionCheckFindsTheShapesCorners()
        {
            string pdf = Path.Combine(Dir, "shape.pdf");
            TestPdf.Write(pdf, new string[1], new[] { "0 0 0 rg 200 100 200 200 re f 100 200 50 50 re f" });
            Texture2D page = new PDFRenderer().RenderPageToTexture(new PDFDocument(pdf).GetPage(0));
            Vector4 bounds = ImagePositionCheck.GetSpriteBounds(page);
            Assert.Equal(new Vector2(100, 100), new Vector2(bounds.x, bounds.y));
            // Together the two rectangles span x 100 to 399 and y 100 to 299 inclusive. The
            // expected w is 540 − 299 = 241, the topmost filled row counted from the other edge of
            // a 540-unit-high page.
            Assert.Equal(new Vector2(399, 540 - 299), new Vector2(bounds.z, bounds.w));
        }

        [Fact]
        public void AnimationTestScriptCyclesItsRenderedPages()
        {
            string pdf = Path.Combine(Dir, "frames.pdf");
            // The first page is left empty (white), and the second is filled black edge to edge at
            // 960 by 540.
            TestPdf.Write(pdf, new string[2], new[] { "", "0 0 0 rg 0 0 960 540 re f" });
            var image = Add<Image>();
            image.gameObject.AddComponent<AnimationTestScript>().fileName = pdf;
            Start();
            var shown = new HashSet<Sprite>();
            // The frame steps after each Add, so the sprites shown over four frames are collected.
            // The set keeps only the distinct ones.
            for (int i = 0; i < 4; i++, Engine.Frame()) shown.Add(image.sprite);
            // Sorting by descending red puts white (r = 1) before black (r = 0). The assertion
            // therefore needs exactly the two rendered pages, whatever order they were shown in.
            Assert.Equal(new[] { Color.white, Color.black }, shown.Select(s => (Color)s.texture.GetPixel(10, 10)).OrderByDescending(c => c.r));
        }

        [Fact]
        public void DisplayToolsReportTheDisplays()
        {
            // The finally block clears this variable again, so later tests do not see the second
            // display.
            Environment.SetEnvironmentVariable("UNITY_DISPLAYS", "2");
            try
            {
                var display = Wire(Add<DisplayDebug>());
                var extended = Wire(Add<ExtendedDisplayDebug>());
                var canvas = Add<GraphicRaycaster>();
                canvas.gameObject.AddComponent<EventSystem>();
                canvas.gameObject.AddComponent<GraphicRaycasterRaycasterExample>();
                // The click at (110, 90) is expected to land on this image at (100, 100).
                Add<Image>(canvas.gameObject).transform.localPosition = new Vector3(100, 100);
                Start();
                Assert.Equal("2", display.textmesh.text);
                Assert.Equal("Detected Displays: 2", extended.debugText.text);
                display.ForceSecondMonitor();
                Assert.True(Display.displays[1].active);

                Input.MoveMouse(new Vector3(110, 90));
                Input.Press(KeyCode.Mouse0);
                Engine.Frame();
                // The example component must log the click position and then the hit message, as
                // the last two log entries.
                Assert.Equal(new[] { new Vector3(110, 90).ToString(), "Hit Image" }, Log.TakeLast(2));
            }
            finally { Environment.SetEnvironmentVariable("UNITY_DISPLAYS", null); }
        }

        /// <summary>
        /// Device acts as the viewer and, once assigned to the handler properties, as its own
        /// handler. Every callback appends a tag to calls, so the order of dispatch can be
        /// asserted.
        /// </summary>
        class Device : IPDFDevice, IPDFDeviceActionHandler
        {
            public readonly List<string> calls = new List<string>();
            public IPDFDeviceActionHandler BookmarksActionHandler { get; set; }
            public IPDFDeviceActionHandler LinksActionHandler { get; set; }
            public void HandleGotoAction(IPDFDevice device, int pageIndex) { calls.Add("goto " + pageIndex); }
            public string HandleRemoteGotoActionPathResolving(IPDFDevice device, string resolvedPath) { calls.Add("path"); return resolvedPath; }
            public string HandleRemoteGotoActionPasswordResolving(IPDFDevice device, string resolvedPath) { calls.Add("password"); return null; }
            public void HandleRemoteGotoActionResolved(IPDFDevice device, PDFDocument document, int pageIndex) { calls.Add("resolved " + document.GetPageCount() + " " + pageIndex); }
            public void HandleRemoteGotoActionUnresolved(IPDFDevice device, string resolvedPath) { calls.Add("unresolved " + Path.GetFileName(resolvedPath)); }
            public void HandleUriAction(IPDFDevice device, string uri) { calls.Add("uri " + uri); }
            public void HandleLaunchAction(IPDFDevice device, string filePath) { calls.Add("launch " + filePath); }
        }

        [Fact]
        public void PdfLinksAndBookmarksReachTheirHandlers()
        {
            string pdf = Path.Combine(Dir, "other.pdf"), broken = Path.Combine(Dir, "broken.pdf");
            TestPdf.Write(pdf, "1", "2");
            File.WriteAllText(broken, "not a pdf");
            var device = new Device();
            // BookmarksActionHandler is still unset, so this call must record nothing.
            PDFActionHandlerHelper.ExecuteBookmarkAction(device, new PDFBookmark(new PDFDest(2), null));
            device.BookmarksActionHandler = device;
            // This bookmark has both a destination and a Uri action. The expected "goto 2" shows
            // that the destination wins.
            PDFActionHandlerHelper.ExecuteBookmarkAction(device, new PDFBookmark(new PDFDest(2), new PDFAction(PDFAction.ActionType.Uri, null, "x")));
            PDFActionHandlerHelper.ExecuteBookmarkAction(device, new PDFBookmark(null, new PDFAction(PDFAction.ActionType.GoTo, new PDFDest(4), null)));
            // LinksActionHandler is not yet set, so this Uri is not recorded. The logged Uri comes
            // from the loop.
            PDFActionHandlerHelper.ExecuteLinkAction(device, new PDFLink(null, new PDFAction(PDFAction.ActionType.Uri, null, "http://127.0.0.1/")));
            device.LinksActionHandler = device;
            // The valid remote file gives path, password, then "resolved 2 1": two pages, and
            // index 1 from PDFDest(1). The broken file gives path, password, unresolved. The
            // missing file skips the password step. Unsupported records nothing.
            foreach (var action in new[] { (PDFAction.ActionType.Uri, "http://127.0.0.1/"), (PDFAction.ActionType.Launch, "app"), (PDFAction.ActionType.RemoteGoTo, pdf),
                (PDFAction.ActionType.RemoteGoTo, broken), (PDFAction.ActionType.RemoteGoTo, Path.Combine(Dir, "missing.pdf")), (PDFAction.ActionType.Unsupported, "") })
                PDFActionHandlerHelper.ExecuteLinkAction(device, new PDFLink(null, new PDFAction(action.Item1, new PDFDest(1), action.Item2)));
            // A link with only a destination resolves to a plain goto.
            PDFActionHandlerHelper.ExecuteLinkAction(device, new PDFLink(new PDFDest(0), null));
            Assert.Equal(new[] { "goto 2", "goto 4", "uri http://127.0.0.1/", "launch app", "path", "password", "resolved 2 1", "path", "password", "unresolved broken.pdf", "path", "unresolved missing.pdf", "goto 0" }, device.calls);

            var asset = ScriptableObject.CreateInstance<PDFAsset>();
            byte[] bytes = File.ReadAllBytes(pdf);
            asset.Load(bytes);
            asset.Password = "secret";
            // Load must keep the same array instance, not a copy, and the Password setter must
            // write m_Password.
            Assert.Same(bytes, asset.m_FileContent);
            Assert.Equal("secret", asset.m_Password);
        }
    }
}
