// Helpers the tests share: a fresh folder per test with the engine's paths pointed into it, and
// a writer of small PDFs whose pages carry Code 128 barcodes drawn as filled rectangles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;
using ZXing;
using ZXing.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Dir, "persistent"));
        }

        public virtual void Dispose() { try { Directory.Delete(Dir, true); } catch (IOException) { } }
    }

    public static class TestPdf
    {
        // One 960 x 540 point page per entry; a page whose entry is null has no barcode.
        public static void Write(string path, params string[] barcodes)
        {
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null };
            var kids = new List<string>();
            foreach (string code in barcodes)
            {
                var content = new StringBuilder("1 1 1 rg 0 0 960 540 re f 0 0 0 rg\n");
                if (code != null)
                {
                    BitMatrix matrix = new MultiFormatWriter().encode(code, BarcodeFormat.CODE_128, 0, 0);
                    float module = Math.Min(3f, 600f / matrix.Width);
                    for (int x = 0; x < matrix.Width; x++)
                        if (matrix[x, 0]) content.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###} 40 {1:0.###} 80 re f\n", 60 + x * module, module);
                }
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "endstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 960 540] /Contents " + (objects.Count) + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
        }
    }
}
