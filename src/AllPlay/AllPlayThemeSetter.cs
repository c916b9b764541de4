/*
 * Applies the current theme's sprites to the quiz screen's scorecards, question frame, timer,
 * background, raffle panel and leaderboard. SetImages looks up each sprite by element number
 * through GetIndexOfSpritesElement. It first derives text anchors, colours and a rise scale from
 * some sprite textures, then pushes the same set to every scorecard, and last assigns the single
 * images.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace AllPlay
{
    public class AllPlayThemeSetter : PlayThemeSetter
    {
        /// <summary>
        /// The digit suffix in each of these field names is the element number SetImages assigns to
        /// it, such as 0 for questionFrame00 and 50 for leaderBoard50.
        /// </summary>
        public DynamicScorecard[] scoreCards;
        public Image questionFrame00;
        public SimpleTimer timer;
        public Image background10;
        public RafflePanel rafflePanel;
        public Image leaderBoard50;
        public Image scoreboardForeground51;

        public override void SetImages()
        {
            // Anchor points for the scorecard texts come from textures 19, 22 and 36 and are
            // passed to each card's SetTexts.
            Vector2 fillStart = ImagePositionCheck.GetBottomLeftFromImage(sprites[GetIndexOfSpritesElement(19)].texture);
            Vector2 topBarStart = ImagePositionCheck.GetBottomLeftFromImage(sprites[GetIndexOfSpritesElement(22)].texture);
            Vector2 allPlaceStart = ImagePositionCheck.GetBottomLeftFromImage(sprites[GetIndexOfSpritesElement(36)].texture);


            // Each colour is the pixel at (0, 0), which Unity counts from the bottom-left corner,
            // so these textures must be readable from script for GetPixel to work.
            Color fillColor = sprites[GetIndexOfSpritesElement(20)].texture.GetPixel(0, 0);
            Color topBarColor = sprites[GetIndexOfSpritesElement(23)].texture.GetPixel(0, 0);
            Color allPlaceColor = sprites[GetIndexOfSpritesElement(37)].texture.GetPixel(0, 0);

            //Calculate RiseScale
            Texture2D medalTexture = sprites[GetIndexOfSpritesElement(40)].texture;
            Vector4 medalBounds = ImagePositionCheck.GetSpriteBounds(medalTexture);
            // For example, a 256-pixel-high medal texture with bounds y 10 and w 200 gives
            // riseScale (10, 56).
            Vector2 riseScale = new Vector2(medalBounds.y, medalTexture.height - medalBounds.w);

            Color rollOverColor = sprites[GetIndexOfSpritesElement(48)].texture.GetPixel(0, 0);

            // The anchors, colours and rise scale are computed once above and shared by every
            // card.
            foreach (DynamicScorecard card in scoreCards)
            {
                card.SetImages(sprites[GetIndexOfSpritesElement(21)], //_answerBackground,
                    sprites[GetIndexOfSpritesElement(15)], //_answerFillMask,
                    sprites[GetIndexOfSpritesElement(16)], //_topBarBackground,
                    sprites[GetIndexOfSpritesElement(17)], //_topBarBar,
                    sprites[GetIndexOfSpritesElement(18)], //_topBarFrame,
                    sprites[GetIndexOfSpritesElement(30)], //_playerBackground,
                    sprites[GetIndexOfSpritesElement(31)], //_playerFrame,
                    sprites[GetIndexOfSpritesElement(35)], //_allPlaceFrame,
                    sprites[GetIndexOfSpritesElement(32)], //_statusFrameYes,
                    sprites[GetIndexOfSpritesElement(33)], //_statusFrameNo,
                    sprites[GetIndexOfSpritesElement(11)]); //_flareSprite);

                card.SetTexts(fillStart, topBarStart, allPlaceStart, fillColor, topBarColor, allPlaceColor);
                card.SetRiseScale(riseScale);
            }

            questionFrame00.sprite = sprites[GetIndexOfSpritesElement(0)];

            timer.backplateSprite = sprites[GetIndexOfSpritesElement(4)];
            timer.waitSprite = sprites[GetIndexOfSpritesElement(5)];
            timer.voteSprite = sprites[GetIndexOfSpritesElement(6)];
            timer.stopSprite = sprites[GetIndexOfSpritesElement(7)];
            background10.sprite = sprites[GetIndexOfSpritesElement(10)];

            rafflePanel.SetImages(
                sprites[GetIndexOfSpritesElement(45)],
                sprites[GetIndexOfSpritesElement(46)],
                rollOverColor);
            leaderBoard50.sprite = sprites[GetIndexOfSpritesElement(50)];
            scoreboardForeground51.sprite = sprites[GetIndexOfSpritesElement(51)];
        }
    }
}
