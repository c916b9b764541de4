/*
 * One category of the Categories board: its header and its tiles. Pressing the header zooms the
 * category name for the audience.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Categories
{
    public class JeoCategoryScript : MonoBehaviour, IPointerDownHandler
    {
        public JeoBoardButtonScript[] boardButtons;
        public TextMeshProUGUI categoryLabel;
        public Image categoryBackgroundImage;
        public HVLayoutGroup layoutGroup;
        // The board that holds every category.
        public GameObject boardSize;
        public ZoomedCategoryScript zoomedCategory;
        public int row;

        public TMP_FontAsset themeFont
        {
            get { return categoryLabel.font; }
            set { categoryLabel.font = value; }
        }

        public void SetButtons(Texture2D question, Texture2D answer, int points, int column, int actualIndex, float pageHeight)
        {
            boardButtons[column].SetButton(question, answer, points, column, actualIndex, pageHeight);
        }

        public void SetCategory(string categoryName, int thisRow)
        {
            row = thisRow;
            categoryLabel.text = categoryName;
            foreach (JeoBoardButtonScript button in boardButtons)
            {
                button.row = row;
                button.bonusQuestion = JeoGameData.Instance.Questions[button.column, row].wagerQuestion;
            }
            gameObject.SetActive(true);
        }

        public void DeactivateButton(int column)
        {
            boardButtons[column].gameObject.SetActive(false);
        }

        /// <summary>
        /// The board has fewer categories than places: this one is not shown.
        /// </summary>
        public void DeactivateRow()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The board's round is over: no tile can be picked and the header is cleared.
        /// </summary>
        public void Deactivate()
        {
            foreach (JeoBoardButtonScript button in boardButtons)
            {
                button.Deactivate();
            }
            categoryLabel.text = string.Empty;
        }

        public void EnableBoardButtons(bool enable)
        {
            foreach (JeoBoardButtonScript button in boardButtons)
            {
                button.button.interactable = enable && !button.used;
            }
        }

        public void SetLayoutGroup(bool enable)
        {
            layoutGroup.enabled = enable;
        }

        public void SetTextPosition(Vector2 position)
        {
            RectTransform label = categoryLabel.rectTransform;
            position.y = label.anchoredPosition.y;
            label.anchoredPosition = position;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (zoomedCategory != null)
            {
                zoomedCategory.Activate(transform.position, categoryLabel.text);
            }
        }
    }
}
