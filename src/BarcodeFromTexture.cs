/*
 * Reads a CODE_128 barcode from a texture's pixels with ZXing, using TryHarder for a slower, more
 * thorough scan over the texture's own width and height. Returns the decoded text, or null when
 * nothing is found or an exception is thrown. Exceptions are logged as warnings, including the one
 * GetPixels32 throws for a texture that is not readable.
 */
using UnityEngine;
using ZXing;
using ZXing.Common;
using System.Collections.Generic;

public static class BarcodeFromTexture
{
    public static string Decode(Texture2D testTexture, int width = 1920, int height = 1080)
    {
        try
        {
            BarcodeReader reader = new BarcodeReader();
            reader.Options = new DecodingOptions
            {
                TryHarder = true,
                PossibleFormats = new List<BarcodeFormat>() { BarcodeFormat.CODE_128}
                
            };

            Result dataResult = reader.Decode(testTexture.GetPixels32(), testTexture.width, testTexture.height);

            if (dataResult != null)
            {
                return dataResult.Text;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
        return null;
    }
}
