/*
 * A rectangle of a slide image, given in the image's pixels (rows counted from the top) and kept as
 * fractions of its size. Texture rows count from the bottom, so the top and bottom fractions are
 * measured from the bottom edge, as GetPixels reads them.
 */
[System.Serializable]
public class ImageBounds
{
    public float leftBoundsPercent;
    public float rightBoundsPercent;
    public float topBoundsPercent;
    public float bottomBoundsPercent;

    public ImageBounds(int left, int right, int top, int bottom, int imageWidth, int imageHeight)
    {
        leftBoundsPercent = left / (float)imageWidth;
        rightBoundsPercent = right / (float)imageWidth;
        topBoundsPercent = 1 - top / (float)imageHeight;
        bottomBoundsPercent = 1 - bottom / (float)imageHeight;
    }
}
