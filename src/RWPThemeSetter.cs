/*
 * Applies the loaded theme sprites to RWP's score background and to every score box, finding each
 * sprite by the number in its name. The team name and score text colours are read from the
 * bottom-left pixel of sprites 13 and 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class RWPThemeSetter : PlayThemeSetter
{
	public Image scoreBackground00;
    public Image scoreBackgroundShadow02;
    public RWPPlayScreenScoreBox[] scoreBoxes;

    public override void SetImages()
    {
        // A number that matches no sprite name gives index -1, and indexing sprites with -1
        // throws, so every number listed here must appear in some sprite name.
        scoreBackground00.sprite = sprites[GetIndexOfSpritesElement(0)];
        scoreBackgroundShadow02.sprite = sprites[GetIndexOfSpritesElement(2)];
        Color teamNameColor = sprites[GetIndexOfSpritesElement(13)].texture.GetPixel(0, 0);
        Color scoreTextColor = sprites[GetIndexOfSpritesElement(10)].texture.GetPixel(0, 0);

        foreach (var scoreBox in scoreBoxes)
        {
	        //apply score box details to all four score boxes
	        scoreBox.SetTheme
	        (
	            //score box properties
	            sprites[GetIndexOfSpritesElement(6)],
	            sprites[GetIndexOfSpritesElement(7)],
	            sprites[GetIndexOfSpritesElement(8)],
	            sprites[GetIndexOfSpritesElement(9)],
	            scoreTextColor,
	            sprites[GetIndexOfSpritesElement(11)],
	            sprites[GetIndexOfSpritesElement(12)],
                //answer box properties
                teamNameColor,
	            sprites[GetIndexOfSpritesElement(15)],
	            sprites[GetIndexOfSpritesElement(16)],
	            sprites[GetIndexOfSpritesElement(17)]
	        );
        }
    }
}
