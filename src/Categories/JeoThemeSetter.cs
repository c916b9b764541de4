/*
 * Applies the active theme's sprite set to the quiz board UI. This covers backgrounds, category
 * headers and their value buttons, the wager screen, the final-round card, timers, each team score
 * box, the zoomed category card and the built-in team logo. Every sprite is fetched from the
 * inherited sprites array by a JeoThemeGameSpriteValues index, so that array must hold an entry
 * for each index used here. Some sprites are read as data rather than shown: a text color comes
 * from pixel (0,0) of its texture, and a text position comes from
 * ImagePositionCheck.GetBottomLeftFromImage on its texture. SetImages also starts a coroutine that
 * sets the board's vertical flag once the theme name is known.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class JeoThemeSetter : PlayThemeSetter
    {
        [SerializeField]
        private Image backgroundObject, backgroundDropShadowObject;
        [SerializeField]
        private JeoCategoryScript[] categoryHeaderObjects;
        [SerializeField]
        private Image wagerScreenObject;
        [SerializeField]
        private FinalCardScript finalCategoryObject;
        [SerializeField]
        private PlayAreaScoreScript[] scoreBoxes;
        [SerializeField]
        private Image answerTimerBaseObject, ringInTimerObject, wagerBoxObject;
        [SerializeField]
        private TextMeshProUGUI timerText, wagerText;
        [SerializeField]
        private ZoomedCategoryScript zoomedCategoryObject;
        [SerializeField]
        private Image testRingInObject;

        public BuiltInTeamLogo teamLogoObject;

        public override void SetImages()
        {
            // The coroutine starts first but can finish later, because it waits frame by frame
            // until _activeThemeName is set. JeoGameData.verticalBoard may still hold its old
            // value when SetImages returns.
            StartCoroutine(CheckVerticalTheme());

            backgroundObject.sprite = sprites[(int)JeoThemeGameSpriteValues.background];

            foreach (JeoCategoryScript cat in categoryHeaderObjects)
            {
                cat.categoryBackgroundImage.sprite = sprites[(int)JeoThemeGameSpriteValues.headerImage];
                // A color sprite carries one color, and only pixel (0,0) is read, so the rest of
                // the image has no effect. Texture.GetPixel needs the texture to have Read/Write
                // enabled.
                cat.categoryLabel.color = sprites[(int)JeoThemeGameSpriteValues.headerTextColor].texture.GetPixel(0, 0);

                // customFont is optional. With an empty array the header keeps its current
                // themeFont, and the same length check guards every later use of customFont[0].
                if (customFont.Length > 0)
                {
                    cat.themeFont = customFont[0];
                }

                // This is recomputed for each header from the same texture, so every category gets
                // the same label position.
                Vector2 anchoredPosition = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.headerTextPosition].texture);
                cat.SetTextPosition(anchoredPosition);

                foreach (JeoBoardButtonScript button in cat.boardButtons)
                {
                    button.buttonImage.sprite = sprites[(int)JeoThemeGameSpriteValues.valueImage];
                    button.label.color = sprites[(int)JeoThemeGameSpriteValues.valueTextColor].texture.GetPixel(0, 0);
                }
            }

            wagerScreenObject.sprite = sprites[(int)JeoThemeGameSpriteValues.wagerBackground];

            finalCategoryObject.finalCategoryBackground = sprites[(int)JeoThemeGameSpriteValues.finalBorder];
            finalCategoryObject.finalImage.sprite = sprites[(int)JeoThemeGameSpriteValues.finalImage];

            answerTimerBaseObject.sprite = sprites[(int)JeoThemeGameSpriteValues.answerTimerBase];
            ringInTimerObject.sprite = sprites[(int)JeoThemeGameSpriteValues.ringInTimerBase];

            wagerBoxObject.sprite = sprites[(int)JeoThemeGameSpriteValues.wagerBox];

            backgroundDropShadowObject.sprite = sprites[(int)JeoThemeGameSpriteValues.backgroundDropShadow];

            timerText.color = sprites[(int)JeoThemeGameSpriteValues.timerNumberColor].texture.GetPixel(0, 0);

            wagerText.color = sprites[(int)JeoThemeGameSpriteValues.wagerNumberColor].texture.GetPixel(0, 0);

            Color nameColor = sprites[(int)JeoThemeGameSpriteValues.playerNameTextColor].texture.GetPixel(0, 0);

            Vector2 nameTextPosition = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.playerNameTextPosition].texture);
            Vector2 scoreTextPosition = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.playerScoreTextPosition].texture);
            Vector2 dotPosition = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.wagerFlagDotPosition].texture);

            for (int i = 0; i < scoreBoxes.Length; i++)
            {
                scoreBoxes[i].border.sprite = sprites[(int)JeoThemeGameSpriteValues.playerBorder];
                scoreBoxes[i].glow.GetComponent<Image>().sprite = sprites[(int)JeoThemeGameSpriteValues.playerGlow];
                // SetNativeSize resizes the glow to the new sprite's pixel size, so its size
                // follows the theme's glow sprite rather than the previous layout.
                scoreBoxes[i].glow.GetComponent<Image>().SetNativeSize();
                scoreBoxes[i].scoreInsert.sprite = sprites[(int)JeoThemeGameSpriteValues.playerScoreBackground];
                scoreBoxes[i].scoreOverlay.GetComponent<Image>().sprite = sprites[(int)JeoThemeGameSpriteValues.playerScoreForeground];
                scoreBoxes[i].SetNameTextPosition(nameTextPosition);

                if (customFont.Length > 0)
                {
                    scoreBoxes[i].SetTeamNameFont(customFont[0]);
                }

                scoreBoxes[i].teamNamePlate.sprite = sprites[(int)JeoThemeGameSpriteValues.playerTeamNamePlate];
                scoreBoxes[i].playerNamePlate.GetComponent<Image>().sprite = sprites[(int)JeoThemeGameSpriteValues.playerNamePlate];

                // The team score text takes the player-name color read above; SetImages reads no
                // separate score color sprite.
                scoreBoxes[i].teamScore.GetComponent<TMP_Text>().color = nameColor;

                scoreBoxes[i].SetScoreTextPosition(scoreTextPosition);
                scoreBoxes[i].SetDotPosition(dotPosition);
            }

            // The timer and wager number positions are written straight into each text's
            // RectTransform anchoredPosition.
            timerText.GetComponent<RectTransform>().anchoredPosition = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.updateTimerTextPosition].texture);
            wagerText.GetComponent<RectTransform>().anchoredPosition = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.wagerNumberTextPosition].texture);

            Vector2 finalNamePos = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.finalCategoryTextPosition].texture);
            finalCategoryObject.SetTextPosition(finalNamePos);

            finalCategoryObject.finalText.color = sprites[(int)JeoThemeGameSpriteValues.finalCategoryTextColor].texture.GetPixel(0, 0);

            if (customFont.Length > 0)
            {
                finalCategoryObject.finalText.font = customFont[0];
            }

            zoomedCategoryObject.categoryImage.sprite = sprites[(int)JeoThemeGameSpriteValues.zoomedCategoryBackground];
            // The zoomed card reuses the header text color and the header text position, so its
            // label lines up with the board's category headers.
            zoomedCategoryObject.categoryLabel.color = sprites[(int)JeoThemeGameSpriteValues.headerTextColor].texture.GetPixel(0, 0);

            Vector2 updateCategoryLabel = ImagePositionCheck.GetBottomLeftFromImage(sprites[(int)JeoThemeGameSpriteValues.headerTextPosition].texture);
            zoomedCategoryObject.SetTextPosition(updateCategoryLabel);

            if(customFont.Length > 0)
            {
                zoomedCategoryObject.categoryLabel.font = customFont[0];
            }

            testRingInObject.sprite = sprites[(int)JeoThemeGameSpriteValues.testRingInBackground];

            // Built-in logo sprites are applied only when the game data reports no custom team
            // logo, which leaves a user-supplied logo in place.
            if (!GeneralGameData.Instance.customTeamLogo)
            {
                teamLogoObject.baseImage.sprite = sprites[(int)JeoThemeGameSpriteValues.teamLogoBase];
                teamLogoObject.colorImage.sprite = sprites[(int)JeoThemeGameSpriteValues.teamLogoColors];
            }
        }

        /// <summary>
        /// Polls at each frame end until _activeThemeName is non-null. It then marks the board
        /// vertical when the name contains "Vertical", using a case-sensitive match: "Blue
        /// Vertical" gives true, "blue vertical" gives false.
        /// </summary>
        IEnumerator CheckVerticalTheme()
        {
            while (_activeThemeName == null)
            {
                yield return new WaitForEndOfFrame();
            }

            bool boardAdjustBool = _activeThemeName.Contains("Vertical");

            JeoGameData.Instance.verticalBoard = boardAdjustBool;

            yield return null;
        }
    }
}
