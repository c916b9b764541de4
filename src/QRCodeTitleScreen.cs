using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

/// <summary>
/// Shows a room code as a QR code.
/// </summary>
public class QRCodeTitleScreen : MonoBehaviour
{
    public Image qrCodeImage;
    public int size = 256;

    public void GenerateQRCode(string text)
    {
        var writer = new BarcodeWriterPixelData
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions { Width = size, Height = size, Margin = 1 }
        };
        var pixelData = writer.Write(text);
        var pixels = new Color32[pixelData.Width * pixelData.Height];
        for (int y = 0; y < pixelData.Height; y++)
        {
            for (int x = 0; x < pixelData.Width; x++)
            {
                int source = ((pixelData.Height - 1 - y) * pixelData.Width + x) * 4;
                pixels[y * pixelData.Width + x] = new Color32(pixelData.Pixels[source + 2], pixelData.Pixels[source + 1], pixelData.Pixels[source], 255);
            }
        }
        var texture = new Texture2D(pixelData.Width, pixelData.Height);
        texture.SetPixels32(pixels);
        texture.Apply();
        qrCodeImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
    }
}
