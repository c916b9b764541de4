/*
 * One tile of the Categories board: its column (the question within the category), row (the
 * category), points, wager flag and the question and answer pages. A click while the host picks a
 * question selects it and reads it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class JeoBoardButtonScript : MonoBehaviour
    {
        public int column;
        public int row;
        public int points;
        public int actualIndex;
        public bool bonusQuestion;
        public bool used;
        public Texture2D questionTexture;
        public Texture2D answerTexture;
        public Image questionImage;
        public Image buttonImage;
        public TextMeshProUGUI label;
        public Button button;

        void Awake()
        {
            button.onClick.AddListener(Clicked);
        }

        public void SetButton(Texture2D question, Texture2D answer, int value, int thisColumn, int index, float pageHeight)
        {
            questionTexture = question;
            answerTexture = answer;
            points = value;
            column = thisColumn;
            actualIndex = index;
            used = false;
            label.text = points.ToString();
            questionImage.sprite = Sprite.Create(question, new Rect(0, 0, question.width, question.height), new Vector2(0.5f, 0.5f), 100);
            // A tall page carries notes below the slide; it is shown whole.
            questionImage.preserveAspect = pageHeight >= 700;
            questionImage.gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        public void Clicked()
        {
            if (used || JeoGameManager.Instance.GamePhase != (int)JeoGameManager.Phase.pickQuestion)
            {
                return;
            }
            JeoGameManager.Instance.SelectPiece(this);
            questionImage.gameObject.SetActive(true);
            JeoGameManager.Instance.AdvancePhase((int)JeoGameManager.Phase.readQuestion);
        }

        /// <summary>
        /// The tile has been played: it shows nothing and can't be picked again.
        /// </summary>
        public void Deactivate()
        {
            used = true;
            button.interactable = false;
            label.text = string.Empty;
            questionImage.gameObject.SetActive(false);
        }
    }
}
