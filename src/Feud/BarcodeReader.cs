/*
 * The values a game type's barcodes carry, which also pick its entry of Utility.fileAdditions.
 * It lives in namespace Feud so that ZXing's BarcodeReader stays the one BarcodeFromTexture sees.
 */
namespace Feud
{
    public static class BarcodeReader
    {
        public enum QRCodeValues
        {
            Id0,
            Id1,
            Id2,
            Id3,
            Id4
        }
    }
}
