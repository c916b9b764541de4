/*
 * Holds inspector references to a score display's images and its name and score labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplayGeneralScript : MonoBehaviour
{
	public Image dotImage, checkImage, overlay;
	public Image glowHighlight;
	public ScoreBoardChangeLabel nameTextBox, scoreTextBox;
	public Image ringGlowOutline;
}
