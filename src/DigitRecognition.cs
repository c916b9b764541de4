/*
 * When testFunction is set, Update renders one PDF page to a texture and runs CheckImage on its
 * pixels. CheckImage flips the rows so row 0 is the top and takes the first pixel as the
 * background color. It then measures the first foreground shape: its row span, top run, vertical
 * run, middle and lower horizontal runs and left and right extents. A fixed decision tree turns
 * these measurements into a digit in testResult. A pixel counts as background only when all four
 * channels are within colorTolerance of colorToCheckAgainst; CheckForColor and
 * CheckForNegativeColor are the two sides of that test.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Paroxe.PdfRenderer;

public class DigitRecognition : MonoBehaviour
{
    /// <summary>
    /// Inspector trigger; Update clears it once a check has started.
    /// </summary>
    public bool testFunction;
    public bool testing;
    /// <summary>
    /// -1 means no shape was found; it is reset at the start of every check.
    /// </summary>
    public int testResult = -1;
    public int pageToCheck = 1;
    public Texture2D testImage;
    public Color32[] testPixels;
    /// <summary>
    /// Maximum per-channel difference, in 0–255 units, for a pixel to still count as background.
    /// </summary>
    public int colorTolerance = 150;
    /// <summary>
    /// Background reference; it is overwritten with the first pixel of each flipped image.
    /// </summary>
    public Color32 colorToCheckAgainst;
    int imageWidth;
    int imageHeight;
    public List<PixelStringData> pixelStrings;
    public string documentPath;

    /// <summary>
    /// Measurements in pixels, with row numbers counted from the top of the flipped image.
    /// </summary>
    [System.Serializable]
    public class PixelStringData
    {
        public int firstPixelX;
        public int startLine;
        public int endLine;
        public int leftmostPoint;
        public int rightmostPoint;
        public int topLineLength;
        public int topLineMidPointY;
        public int topLineMidLength;
        public int yLineLength;
        public int yLineCount;
        public int midpointX;
        public int midpointY;
        public int bottomMidLength;
        public int digitHeight;
        public int digitWidth;
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (testFunction && !testing)
        {
            // The width and height stored below are used by every row and column calculation in
            // the other methods.
            PDFDocument document = new PDFDocument(documentPath);
            PDFRenderer renderer = new PDFRenderer();
            testImage = renderer.RenderPageToTexture(document.GetPage(pageToCheck));
            imageWidth = testImage.width;
            imageHeight = testImage.height;
            // All of the work in CheckImage runs before its single yield, so the check finishes in
            // the same frame it starts.
            StartCoroutine(CheckImage(testImage.GetPixels32()));
            testFunction = false;
        }
    }

    IEnumerator CheckImage(Color32[] rawPixelArray)
    {
        testing = true;
        testResult = -1;
        // Cleared, so after a check the list holds at most this check's one shape.
        pixelStrings.Clear();

        rawPixelArray = ReorderArray(rawPixelArray, imageWidth, imageHeight);
        testPixels = rawPixelArray;

        // The top-left pixel of the flipped image defines the background.
        colorToCheckAgainst = rawPixelArray[0];
        // Index 0 is the reference pixel and never matches, and FindIndex gives -1 when nothing
        // does, so any index above 0 means a shape exists.
        int firstPixelIndex = System.Array.FindIndex(rawPixelArray, 0, rawPixelArray.Length, CheckForColor);
        if (firstPixelIndex > 0)
        {
            Debug.Log(firstPixelIndex);
            PixelStringData newPixelString = new PixelStringData();
            // Dividing by the width gives the row. Example: width 100 and index 1234 give row 12
            // and, below, column 34.
            newPixelString.startLine = Mathf.FloorToInt(firstPixelIndex / imageWidth);
            newPixelString.endLine = Mathf.FloorToInt(System.Array.FindLastIndex(rawPixelArray, CheckForColor) / imageWidth);
            newPixelString.digitHeight = newPixelString.endLine - newPixelString.startLine;

            newPixelString.firstPixelX = firstPixelIndex % imageWidth;
            // Length of the top stroke: from the first foreground pixel rightward to the first
            // background pixel.
            newPixelString.topLineLength = CheckHorizontalLineLength(rawPixelArray, newPixelString.firstPixelX, newPixelString.startLine, true);
            // Provisional value only: CheckVerticalLineLength probes column firstPixelX plus half
            // the top run; the value is replaced later.
            newPixelString.midpointX = newPixelString.topLineLength / 2;
            // Counts foreground pixels straight down from the start row in that probe column.
            newPixelString.yLineLength = CheckVerticalLineLength(rawPixelArray, newPixelString.startLine, true, newPixelString);

            // Halfway down the vertical run; the first foreground pixel on this row starts the
            // middle run.
            newPixelString.topLineMidPointY = (newPixelString.yLineLength / 2) + newPixelString.startLine;
            // Searches one row only; the remainder after dividing by the width turns the array
            // index into a column.
            int midPointDigit = System.Array.FindIndex(rawPixelArray, newPixelString.topLineMidPointY * imageWidth, imageWidth, CheckForColor);
            midPointDigit %= imageWidth;
            newPixelString.topLineMidLength = CheckHorizontalLineLength(rawPixelArray, midPointDigit, newPixelString.topLineMidPointY, true);

            // Mirrors the top offset upward from the last row. Example: start 10, mid row 25, end
            // 60 give 60 - 15 = 45.
            int bottomLinePosition = newPixelString.endLine - (newPixelString.topLineMidPointY - newPixelString.startLine);
            int midPointDigitY2 = System.Array.FindIndex(rawPixelArray, bottomLinePosition * imageWidth, imageWidth, CheckForColor);
            midPointDigitY2 %= imageWidth;
            newPixelString.bottomMidLength = CheckHorizontalLineLength(rawPixelArray, midPointDigitY2, bottomLinePosition, true);

            //Check Left and Right most Pixels
            newPixelString.leftmostPoint = imageWidth;//set to max so the find lowest logic works
            // Walks down from the start row and stops at the first row with no foreground pixel,
            // so only rows connected to the top count.
            for (int i = newPixelString.startLine; i < imageHeight; i++)
            {
                int leftmostPixel = System.Array.FindIndex(rawPixelArray, i * imageWidth, imageWidth, CheckForColor);
                if (leftmostPixel >= 0)
                {
                    leftmostPixel %= imageWidth;
                    if (leftmostPixel < newPixelString.leftmostPoint)
                    {
                        newPixelString.leftmostPoint = leftmostPixel;
                    }// else skip
                }
                else if (leftmostPixel < 0)
                {//can't find any more pixels, break out of for loop
                    break;
                }
                // The right edge of the same row comes from the last foreground pixel on it.
                int rightmostPixel = System.Array.FindLastIndex(rawPixelArray, i * imageWidth, imageWidth, CheckForColor);
                if (rightmostPixel >= 0)
                {
                    rightmostPixel %= imageWidth;
                    if (rightmostPixel > newPixelString.rightmostPoint)
                    {
                        newPixelString.rightmostPoint = rightmostPixel;
                    }// else skip
                }//else skip
            }
            // The extremes give the true width and center; midpointX is recalculated here from
            // them.
            newPixelString.digitWidth = (newPixelString.rightmostPoint - newPixelString.leftmostPoint);
            newPixelString.midpointX = (newPixelString.digitWidth / 2) + newPixelString.leftmostPoint;
            newPixelString.midpointY = (newPixelString.digitHeight / 2) + newPixelString.startLine;

            // A vertical run spanning the whole height means 1 or 4. Example: height 40 with width
            // 25 gives 50 > 40, so 4; width 10 gives 1.
            if (newPixelString.yLineLength >= newPixelString.digitHeight)
            {
                if (newPixelString.digitWidth * 2 > newPixelString.digitHeight)
                {//this is 4
                    testResult = 4;
                }
                else
                {//it's a 1
                    testResult = 1;
                }
            }
            else if (newPixelString.topLineMidLength > (0.75 * newPixelString.digitWidth))
            {
                // Reached when the middle run exceeds three quarters of the width; a run at least
                // the full width gives 7, otherwise 5.
                if (newPixelString.topLineMidLength >= newPixelString.digitWidth)
                {
                    testResult = 7;
                }
                else
                {
                    testResult = 5;
                }
            }
            else if (newPixelString.bottomMidLength >= (newPixelString.digitWidth * .75))
            {
                // Reached when the lower run covers at least three quarters of the width.
                testResult = 2;
            }
            else
            {//check if the pixel above midpoint is negative
                // Row-major index of the shape's center pixel.
                int midpointPixelIndex = newPixelString.midpointX + (newPixelString.midpointY * imageWidth);
                if (CheckForNegativeColor(rawPixelArray[midpointPixelIndex]))
                {//this can be 0, 6, or 9
                    // The probe moves down by the distance from the top row to the middle-run row;
                    // foreground there gives 9.
                    int topYDifference = newPixelString.topLineMidPointY - newPixelString.startLine;
                    midpointPixelIndex += topYDifference * imageWidth;
                    if (CheckForColor(rawPixelArray[midpointPixelIndex]))
                    {//this is 9
                        testResult = 9;
                    }
                    else
                    {
                        // Otherwise the same distance above the center is probed; foreground there
                        // gives 6, and background gives 0.
                        if (CheckForColor(rawPixelArray[midpointPixelIndex - 2 * (topYDifference * imageWidth)]))
                        {//this is 6
                            testResult = 6;
                        }
                        else
                        {//this is 0
                            testResult = 0;
                        }
                    }
                }
                else
                {
                    // Foreground at the center: the probe shifts a quarter of the width left on
                    // the same row; background there gives 3, otherwise 8.
                    midpointPixelIndex -= (newPixelString.digitWidth / 4);
                    if (CheckForNegativeColor(rawPixelArray[midpointPixelIndex]))
                    {//this is 3
                        testResult = 3;
                    }
                    else
                    {//this is 8
                        testResult = 8;
                    }

                }
            }
            // Only a shape that was found and classified is recorded.
            pixelStrings.Add(newPixelString);
        }
        // Cleared before the yield so Update may start another check.
        testing = false;
        yield return null;
    }

    int CheckHorizontalLineLength(Color32[] colorsToCheck, int firstPixelX, int lineNumber, bool checkForColor)
    {
        // Row-major index: column plus row times width.
        int startIndex = firstPixelX + (lineNumber * imageWidth);
        int finalPixel;
        // The search stays within the rest of the row; the offset of the first background pixel is
        // the run length.
        finalPixel = System.Array.FindIndex(colorsToCheck, startIndex, imageWidth - firstPixelX, CheckForNegativeColor) - startIndex;
        return finalPixel;
    }

    int CheckVerticalLineLength(Color32[] colorsToCheck, int lineNumber, bool checkForColor, PixelStringData pixelString)
    {
        // Probe column: firstPixelX plus the provisional midpointX, which is half the top run at
        // this point.
        int pixelCheck = pixelString.midpointX + pixelString.firstPixelX;
        bool findingPixels = true;
        int i = 0;
        while (findingPixels)
        {
            // Each foreground pixel moves one row down; the count when background is met is the
            // run length.
            int pixelIndex = ((lineNumber + i) * imageWidth) + pixelCheck;
            if (CheckForColor(colorsToCheck[pixelIndex]))
            {
                i++;
            }
            else
            {
                findingPixels = false;
            }
        }

        return i;
    }

    /// <summary>
    /// True means foreground: the pixel falls outside the tolerance around the background.
    /// </summary>
    bool CheckForColor(Color32 colorToCheck)
    {
        if (ColorToleranceCheck(colorToCheck, colorToCheckAgainst, colorTolerance))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    bool CheckForNegativeColor(Color32 colorToCheck)
    {
        if (ColorToleranceCheck(colorToCheck, colorToCheckAgainst, colorTolerance))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The bounds are computed as ints, so they are not clamped to 0–255. Example: channel 255 with
    /// tolerance 150 accepts 105 to 405, which means any value from 105 up.
    /// </summary>
    bool ColorToleranceCheck(Color32 testColor, Color32 checkColor, int tolerance)
    {
        bool positiveR = false;
        bool positiveG = false;
        bool positiveB = false;
        bool positiveA = false;
        if (testColor.r >= checkColor.r - tolerance && testColor.r <= checkColor.r + tolerance)
        {
            positiveR = true;
        }
        if (testColor.b >= checkColor.b - tolerance && testColor.b <= checkColor.b + tolerance)
        {
            positiveB = true;
        }
        if (testColor.g >= checkColor.g - tolerance && testColor.g <= checkColor.g + tolerance)
        {
            positiveG = true;
        }
        if (testColor.a >= checkColor.a - tolerance && testColor.a <= checkColor.a + tolerance)
        {
            positiveA = true;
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
    /// <summary>
    /// Vertical flip: row i moves to row height-1-i and columns stay put. Example: with height 4,
    /// row 0 becomes row 3.
    /// </summary>
    Color32[] ReorderArray(Color32[] arrayToFlip, int width, int height)
    {
        Color32[] returnColors = new Color32[width * height];
        for (int j = 0; j < width; j++)
        {
            for (int i = 0; i < height; i++)
            {
                int oldX = (height - 1) - i;
                int newIndex = (oldX * width) + j;
                int oldIndex = (i * width) + j;
                returnColors[newIndex] = arrayToFlip[oldIndex];
            }
        }
        return returnColors;
    }
}
