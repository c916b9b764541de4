/*
 * Shows a category name on a card that zooms in with LeanTween and then zooms back out by itself.
 * Activate(bool) arms or disarms the card. Activate(pos, text) starts a zoom-in only when the card
 * is armed, idle and hidden. Update starts the zoom-out once the zoom-in has finished and the left
 * mouse button is not held, and DoneZoomOut then hides the card.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class ZoomedCategoryScript : MonoBehaviour
    {
        public Rect startingPosition;
        public Rect targetPosition;

        public float transitionTime = 1;

        float currentTime = 0;

        public bool moving;

        public float targetScale = 2.5f;

        public Image categoryImage;
        public TextMeshProUGUI categoryLabel, instructionText;

        private bool active;

        public void SetTextPosition(Vector2 position)
        {
            // Only x is taken from the given position and y is kept: (120, 40) with a current y of
            // 15 gives (120, 15).
            position.y = categoryLabel.transform.GetComponent<RectTransform>().anchoredPosition.y;
            categoryLabel.transform.GetComponent<RectTransform>().anchoredPosition = position;
        }

        public void Activate(Vector3 pos, string categoryText)
        {
            if (moving || gameObject.activeInHierarchy || !active)
            {
                return;
            }

            moving = true;

            categoryLabel.text = categoryText;
            gameObject.SetActive(true);
            RectTransform trans = GetComponent<RectTransform>();
            // The card starts at zero scale so the tween grows it to targetScale over
            // transitionTime seconds.
            trans.localScale = new Vector3(0, 0);

            LeanTween.scale(trans, new Vector3(targetScale, targetScale), transitionTime).setOnComplete(() => DoneZoomIn());

        }

        public void DoneZoomIn()
        {
            moving = false;
        }

        public void DoneZoomOut()
        {
            moving = false;
            gameObject.SetActive(false);
        }

        public void Update()
        {
            if (!moving)
            {
                if (gameObject.activeInHierarchy)
                {
                    if (active)
                    {
                        // Holding the left mouse button keeps the card zoomed in; the zoom-out
                        // starts on the first idle frame without it.
                        if (Input.GetMouseButton(0))
                        {
                            return;
                        }

                        RectTransform trans = GetComponent<RectTransform>();
                        // Scale is reset to targetScale before the card is shrunk to zero.
                        trans.localScale = new Vector3(targetScale, targetScale);
                        moving = true;
                        LeanTween.scale(trans, new Vector3(0, 0), transitionTime).setOnComplete(() => DoneZoomOut());
                    }
                }
            }
        }

        public void Activate(bool thisActive)
        {
            active = thisActive;

            if(instructionText != null)
            {
                instructionText.gameObject.SetActive(active);
            }

            if (!active)
            {
                // Disarming hides the card immediately.
                gameObject.SetActive(false);
            }
        }
    }
}
