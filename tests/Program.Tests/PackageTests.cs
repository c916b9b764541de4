/*
 * Checks that ZipScript packs and unpacks a folder tree byte for byte, and that BarcodeFromTexture
 * reads the text printed on a rendered PDF page. Both tests write their inputs under Dir, so they
 * need no bundled assets.
 */
using System.IO;
using System.Linq;
using Paroxe.PdfRenderer;
using Xunit;

namespace Program.Tests
{
    public class PackageTests : EngineTest
    {
        [Fact]
        public void ZipScriptRoundTripsAFolder()
        {
            // The tree has a nested folder and a 150,000-byte random file. After packing into
            // game.gsp and unpacking, the sorted relative paths and every file's bytes must match.
            string source = Path.Combine(Dir, "in"), target = Path.Combine(Dir, "out"), package = Path.Combine(Dir, "game.gsp");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            // Seed 7 makes the random bytes the same on every run.
            var random = new System.Random(7);
            var big = new byte[150_000];
            random.NextBytes(big);
            File.WriteAllBytes(Path.Combine(source, "big.pdf"), big);
            File.WriteAllText(Path.Combine(source, "GameData.gd"), "data");
            File.WriteAllText(Path.Combine(source, "sub", "logo.png"), "image");

            ZipScript.CompressDirectory(source, package);
            ZipScript.DecompressToDirectory(package, target);

            var files = Directory.GetFiles(source, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(source, f)).OrderBy(f => f).ToList();
            Assert.Equal(files, Directory.GetFiles(target, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(target, f)).OrderBy(f => f));
            foreach (string f in files) Assert.Equal(File.ReadAllBytes(Path.Combine(source, f)), File.ReadAllBytes(Path.Combine(target, f)));

            // The second round puts two identical 8112-byte files in one folder and reuses the
            // same package path. Both files must come back whole.
            string pair = Path.Combine(Dir, "pair");
            Directory.CreateDirectory(pair);
            File.WriteAllBytes(Path.Combine(pair, "a.gd"), big[..8112]);
            File.WriteAllBytes(Path.Combine(pair, "b.gd"), big[..8112]);
            ZipScript.CompressDirectory(pair, package);
            ZipScript.DecompressToDirectory(package, Path.Combine(Dir, "pair out"));
            Assert.Equal(big[..8112], File.ReadAllBytes(Path.Combine(Dir, "pair out", "a.gd")));
            Assert.Equal(big[..8112], File.ReadAllBytes(Path.Combine(Dir, "pair out", "b.gd")));
        }

        [Fact]
        public void BarcodeIsReadFromARenderedPage()
        {
            string pdf = Path.Combine(Dir, "slides.pdf");
            // Page 0 gets the barcode text and page 1 gets null. At 1920 by 1080, decoding must
            // return the text for page 0 and null for the page without a code.
            TestPdf.Write(pdf, "cat|0|3", null);
            var document = new PDFDocument(pdf);
            var renderer = new PDFRenderer();

            Assert.Equal("cat|0|3", BarcodeFromTexture.Decode(renderer.RenderPageToTexture(document.GetPage(0), 1920, 1080)));
            Assert.Null(BarcodeFromTexture.Decode(renderer.RenderPageToTexture(document.GetPage(1), 1920, 1080)));
        }
    }
}
