/*
 * Shows one question's answer tiles, either on the host's control screen or on its mirrored
 * audience screen. The control group forwards Setup, Reset and RevealAnswer to otherScreenGroup
 * around its own work, so one call drives both screens. Setup crops each tile's image out of a
 * rendered page texture using answerBounds, turns on the tiles in use and covers them on the
 * mirror. RevealAnswer dims the tile on the control side and plays the reveal on the mirror.
 * answerBounds can be filled from fixed pixel rectangles for one or two columns of three or four
 * rows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Feud {
    /// <summary>
    /// ExecuteInEditMode makes Start and the other callbacks run in the editor as well.
    /// </summary>
    [ExecuteInEditMode]
    public class FeudAnswerGroupScript : MonoBehaviour {
        //Gameboard Stuff
        public Image[] answerBoxes;

        /// <summary>
        /// Crop rectangles for the tiles, indexed like answerBoxes.
        /// </summary>
        public ImageBounds[] answerBounds;
        /// <summary>
        /// Followed only when controlGroup is true.
        /// </summary>
        public FeudAnswerGroupScript otherScreenGroup;
        /// <summary>
        /// True on the control-screen copy, which gets dim overlays and no covers. The other copy
        /// gets covers and the reveal animation.
        /// </summary>
        public bool controlGroup;
        //Audio Variables
        public AudioClip revealAnswerClip;

        //Misc Components
        public GameObject blankTile;

        public GameObject dimPrefab;

        //Image Reveal Values
        public float revealTime = 1.0f;

        //Layout Values
        public bool threeRows;

        public bool oneColumn;
        public bool updateBounds;
        /// <summary>
        /// Pixel size of the page image that the rectangles below are measured on.
        /// </summary>
        private int _xSizeImage = 1024;
        private int _ySizeImage = 576;

        //3Rows, 1col
        private int _oneColumnLeft = 287;

        private int _oneColumnRight = 736;
        /// <summary>
        /// Three-row layout: each row is 75 pixels tall with 4-pixel gaps, spanning y 195 to 428.
        /// </summary>
        private int _threeRowTop1 = 195;
        private int _threeRowBottom1 = 270;
        private int _threeRowTop2 = 274;
        private int _threeRowBottom2 = 349;
        private int _threeRowTop3 = 353;
        private int _threeRowBottom3 = 428;

        //3Rows, 2columns
        private int _twoColumnLeft1 = 287;

        /// <summary>
        /// Two columns split the one-column span of 287 to 736 into 287 to 510 and 513 to 737.
        /// </summary>
        private int _twoColumnRight1 = 510;
        private int _twoColumnLeft2 = 513;
        private int _twoColumnRight2 = 737;

        //4Rows, 1col
        private int _fourRowTop1 = 195;

        /// <summary>
        /// Four-row layout: rows are 54 or 55 pixels tall with 5-pixel gaps over the same span of
        /// 195 to 428.
        /// </summary>
        private int _fourRowBottom1 = 250;
        private int _fourRowTop2 = 255;
        private int _fourRowBottom2 = 309;
        private int _fourRowTop3 = 314;
        private int _fourRowBottom3 = 368;
        private int _fourRowTop4 = 373;
        private int _fourRowBottom4 = 428;

        private void Start() {
            // Replaces the inspector value of revealTime with 0.1 seconds at run time.
            revealTime = 0.1f;
        }

        /// <summary>
        /// Writes into answerBounds without resizing it, so the array needs 3 or 4 entries for one
        /// column and 6 or 8 for two.
        /// </summary>
        private void CalculateBounds() {
            if (oneColumn) {
                //Create first column of bounds
                if (threeRows) {
                    answerBounds[0] = new ImageBounds(_oneColumnLeft, _oneColumnRight,
                        _threeRowTop1, _threeRowBottom1, _xSizeImage, _ySizeImage);

                    answerBounds[1] = new ImageBounds(_oneColumnLeft, _oneColumnRight,
                        _threeRowTop2, _threeRowBottom2, _xSizeImage, _ySizeImage);

                    answerBounds[2] = new ImageBounds(_oneColumnLeft, _oneColumnRight,
                        _threeRowTop3, _threeRowBottom3, _xSizeImage, _ySizeImage);
                } else //4 Rows
                {
                    answerBounds[0] = new ImageBounds(_oneColumnLeft, _oneColumnRight,
                        _fourRowTop1, _fourRowBottom1, _xSizeImage, _ySizeImage);

                    answerBounds[1] = new ImageBounds(_oneColumnLeft, _oneColumnRight,
                        _fourRowTop2, _fourRowBottom2, _xSizeImage, _ySizeImage);

                    answerBounds[2] = new ImageBounds(_oneColumnLeft, _oneColumnRight,
                        _fourRowTop3, _fourRowBottom3, _xSizeImage, _ySizeImage);

                    answerBounds[3] = new ImageBounds(_oneColumnLeft, _oneColumnRight,
                        _fourRowTop4, _fourRowBottom4, _xSizeImage, _ySizeImage);
                }
            } else //2 columns. Col 2
            {
                // In two columns the left column takes the first indexes and the right column the
                // rest; with three rows, the left uses 0 to 2 and the right 3 to 5.
                if (threeRows) {
                    answerBounds[0] = new ImageBounds(_twoColumnLeft1, _twoColumnRight1,
                        _threeRowTop1, _threeRowBottom1, _xSizeImage, _ySizeImage);

                    answerBounds[3] = new ImageBounds(_twoColumnLeft2, _twoColumnRight2,
                        _threeRowTop1, _threeRowBottom1, _xSizeImage, _ySizeImage);

                    answerBounds[1] = new ImageBounds(_twoColumnLeft1, _twoColumnRight1,
                        _threeRowTop2, _threeRowBottom2, _xSizeImage, _ySizeImage);

                    answerBounds[4] = new ImageBounds(_twoColumnLeft2, _twoColumnRight2,
                        _threeRowTop2, _threeRowBottom2, _xSizeImage, _ySizeImage);

                    answerBounds[2] = new ImageBounds(_twoColumnLeft1, _twoColumnRight1,
                        _threeRowTop3, _threeRowBottom3, _xSizeImage, _ySizeImage);

                    answerBounds[5] = new ImageBounds(_twoColumnLeft2, _twoColumnRight2,
                        _threeRowTop3, _threeRowBottom3, _xSizeImage, _ySizeImage);
                } else //4 rows
                {
                    // With four rows, the left uses 0 to 3 and the right 4 to 7.
                    answerBounds[0] = new ImageBounds(_twoColumnLeft1, _twoColumnRight1,
                        _fourRowTop1, _fourRowBottom1, _xSizeImage, _ySizeImage);

                    answerBounds[4] = new ImageBounds(_twoColumnLeft2, _twoColumnRight2,
                        _fourRowTop1, _fourRowBottom1, _xSizeImage, _ySizeImage);

                    answerBounds[1] = new ImageBounds(_twoColumnLeft1, _twoColumnRight1,
                        _fourRowTop2, _fourRowBottom2, _xSizeImage, _ySizeImage);

                    answerBounds[5] = new ImageBounds(_twoColumnLeft2, _twoColumnRight2,
                        _fourRowTop2, _fourRowBottom2, _xSizeImage, _ySizeImage);

                    answerBounds[2] = new ImageBounds(_twoColumnLeft1, _twoColumnRight1,
                        _fourRowTop3, _fourRowBottom3, _xSizeImage, _ySizeImage);

                    answerBounds[6] = new ImageBounds(_twoColumnLeft2, _twoColumnRight2,
                        _fourRowTop3, _fourRowBottom3, _xSizeImage, _ySizeImage);

                    answerBounds[3] = new ImageBounds(_twoColumnLeft1, _twoColumnRight1,
                        _fourRowTop4, _fourRowBottom4, _xSizeImage, _ySizeImage);

                    answerBounds[7] = new ImageBounds(_twoColumnLeft2, _twoColumnRight2,
                        _fourRowTop4, _fourRowBottom4, _xSizeImage, _ySizeImage);
                }
            }
        }

        public void Reset() {
            // The control copy has nothing of its own to reset, so it only forwards to the mirror.
            if (controlGroup) {
                otherScreenGroup.Reset();
                return;
            }

            var group = GetComponent<LayoutGroup>();

            for (var i = 0; i < answerBoxes.Length; i++) {
                answerBoxes[i].GetComponent<FeudAnswerBoxScript>().Reset();
            }

            // Re-enables the layout group that RevealAnswer turns off, so the tiles are arranged
            // again for the next question.
            if (!group.enabled) {
                group.enabled = true;
            }
        }

        public void ActivateOutline(bool state) {
            GetComponent<Outline>().enabled = state;
        }

        public void Setup(bool state, int answerCount, Texture2D rawTexture = null) {
            //If current group is for the control screen, send those settings over to the mirrored screen group.
            if (otherScreenGroup != null && controlGroup) {
                otherScreenGroup.answerBounds = answerBounds;
                otherScreenGroup.Setup(state, answerCount, rawTexture);
            }

            if (state) {
                //active
                gameObject.SetActive(true);

                //Turn off all answers to start. Remove any overlay prefabs
                for (var i = 0; i < answerBoxes.Length; i++) {
                    // Every tile starts hidden and loses any dim overlay left from an earlier
                    // reveal. Destroy removes the overlay at the end of the frame.
                    answerBoxes[i].gameObject.SetActive(false);
                    var overlay = answerBoxes[i].gameObject.GetComponentInChildren<DimBoxScript>();
                    if (overlay != null) {
                        Destroy(overlay.gameObject);
                    }
                }

                //Activate the boxes in use and update their tile images.
                for (var i = 0; i <= answerCount; i++) {
                    answerBoxes[i].gameObject.SetActive(true);

                    //turn on covers (first child)
                    if (!controlGroup) {
                        // On the mirror, each tile's first child covers it to start. The control
                        // screen shows its answers uncovered.
                        answerBoxes[i].transform.GetChild(0).gameObject.SetActive(true);
                    }

                    //get update image
                    var newImage = FeudGameManager.Instance.GetTextureFromPDF(rawTexture, answerBounds[i]);

                    //Update sprite image for tile.
                    FeudGameManager.Instance.ChangeSprite(newImage, answerBoxes[i]);
                }

                //Place blank tile if there is room.
                if (blankTile != null) {
                    // The blank tile appears only when at least one box is unused. With 8 boxes,
                    // answerCount 5 shows it and answerCount 7 hides it.
                    if (answerCount < answerBoxes.Length - 1) {
                        blankTile.SetActive(true);
                    } else {
                        blankTile.SetActive(false);
                    }
                }
            } else {
                //deactivate.
                gameObject.SetActive(false);
            }
        }

        public void RevealAnswer(int answer) {
            // On the control screen the tile stays visible and a dim overlay is placed over it to
            // mark it as revealed. The mirror then performs the reveal.
            if (controlGroup) {
                GameObject newDim = Instantiate(dimPrefab);
                newDim.GetComponent<DimBoxScript>().SetTransform(answerBoxes[answer].gameObject);
                otherScreenGroup.RevealAnswer(answer);
            } else {
                var layout = GetComponent<LayoutGroup>();
                // The layout group is switched off before the reveal and switched back on only in
                // Reset, so the layout does not rearrange the tiles in between.
                if (layout.enabled) {
                    layout.enabled = false;
                }

                answerBoxes[answer].GetComponent<FeudAnswerBoxScript>().Reveal(revealTime);
                //Play Audio
                AudioManagerScript.Instance.PlayClip(revealAnswerClip);
            }
        }
    }
}
