/*
 * Finds a bounding box of non-background content in a texture, using its first pixel as the
 * background color. GetSpriteBounds packs the bottom-left and top-right corners into x, y, z and
 * w. Each corner finder resets the shared static baseColor from its texture before scanning.
 * CheckForColor therefore compares against the most recently scanned texture, using the shared
 * per-channel limit colorTolerance.
 */
using UnityEngine;

public static class ImagePositionCheck
{
    public static Vector4 GetSpriteBounds(Texture2D testTexture)
    {
        Vector2 bottomLeft = GetBottomLeftFromImage(testTexture);
        Vector2 topRight = GetTopRightFromImage(testTexture);
        Vector4 returnVector = new Vector4(bottomLeft.x, bottomLeft.y, topRight.x, topRight.y);
        return returnVector;
    }

    public static Vector2 GetBottomLeftFromImage(Texture2D testTexture)
    {
        // Unity's pixel array starts at the bottom row, so dividing an index by the width gives a
        // row counted from the bottom.
        Color32[] testPixels = testTexture.GetPixels32();
        baseColor = testPixels[0];

        int startCheck = 0;
        if (!ColorToleranceCheck(testPixels[startCheck], baseColor, colorTolerance))
        {
            startCheck += testTexture.width;
        }
        // Row of the first foreground pixel in array order.
        int yPosition = System.Array.FindIndex(testPixels, startCheck, testPixels.Length, CheckForColor) / testTexture.width;
        int xPosition = 0;

        // Scans column by column from the left and stops after the first column containing
        // foreground; a hit in column 0 leaves xPosition at 0, so the scan goes on.
        for (int i = 0; i < testTexture.width; i++)
        {
            for (int j = 0; j < testTexture.height; j++)
            {
                int pixelToCheck = (j * testTexture.width) + i;
                if (CheckForColor(testPixels[pixelToCheck]))
                {
                    xPosition = i;
                    break;
                }
            }
            if (xPosition != 0)
            {
                break;
            }
        }
        Vector2 bottomLeft = new Vector2(xPosition, yPosition);
        return bottomLeft;
    }

    public static Vector2 GetTopRightFromImage(Texture2D testTexture)
    {
        Color32[] testPixels = testTexture.GetPixels32();
        baseColor = testPixels[0];
        int startCheck = 0;
        if (!ColorToleranceCheck(testPixels[startCheck], baseColor, colorTolerance))
        {
            startCheck += testTexture.width;
        }
        int xPosition = 0;
        int yPosition = 0;

        // Scans columns from the right, each from its top row down; the first foreground pixel
        // sets both coordinates.
        for (int i = testTexture.width - 1; i >= 0; i--)
        {
            for (int j = testTexture.height - 1; j >= 0; j--)
            {
                int pixelToCheck = (j * testTexture.width) + i;
                if (CheckForColor(testPixels[pixelToCheck]))
                {
                    xPosition = i;
                    yPosition = j;
                    break;
                }
            }
            if (yPosition != 0)
            {
                break;
            }
        }
        // Turns the bottom-based row into a distance from the top. Example: height 100 and row 80
        // give 20.
        yPosition = testTexture.height - yPosition;
        Vector2 topRight = new Vector2(xPosition, yPosition);
        return topRight;
    }

    /// <summary>
    /// Shared by every caller of CheckForColor.
    /// </summary>
    public static int colorTolerance = 150;
    /// <summary>
    /// Set by each corner finder from pixel 0 of its texture.
    /// </summary>
    static Color32 baseColor;

    /// <summary>
    /// True means content: the pixel lies outside the tolerance around baseColor.
    /// </summary>
    public static bool CheckForColor(Color32 colorToCheck)
    {
        if (ColorToleranceCheck(colorToCheck, baseColor, colorTolerance))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Channels are checked in the order r, b, g, a, each only if the previous one passed; the
    /// result is true only when all four are in range.
    /// </summary>
    public static bool ColorToleranceCheck(Color32 testColor, Color32 checkColor, int tolerance)
    {
        bool positiveR = false;
        bool positiveG = false;
        bool positiveB = false;
        bool positiveA = false;
        if (testColor.r >= checkColor.r - tolerance && testColor.r <= checkColor.r + tolerance)
        {
            positiveR = true;
            if (testColor.b >= checkColor.b - tolerance && testColor.b <= checkColor.b + tolerance)
            {
                positiveB = true;
                if (testColor.g >= checkColor.g - tolerance && testColor.g <= checkColor.g + tolerance)
                {
                    positiveG = true;
                    if (testColor.a >= checkColor.a - tolerance && testColor.a <= checkColor.a + tolerance)
                    {
                        positiveA = true;
                    }
                }

            }
        }
        if (positiveR && positiveG && positiveB && positiveA)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
