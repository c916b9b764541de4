// Stand-in for ZXing's Unity binding: BarcodeReader decoding Unity's Color32 pixels, handing on to
// ZXing.Net. Unity's rows run bottom-up, so the pixels are flipped before decoding.
using UnityEngine;

namespace ZXing
{
    public class BarcodeReader : BarcodeReaderGeneric
    {
        public Result Decode(Color32[] rawColor32, int width, int height)
        {
            var rgb = new byte[width * height * 3];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = rawColor32[(height - 1 - y) * width + x];
                    int d = (y * width + x) * 3;
                    rgb[d] = c.r; rgb[d + 1] = c.g; rgb[d + 2] = c.b;
                }
            return Decode(new RGBLuminanceSource(rgb, width, height, RGBLuminanceSource.BitmapFormat.RGB24));
        }
    }
}
