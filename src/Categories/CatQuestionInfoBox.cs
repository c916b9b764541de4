/*
 * Fills a TextMeshPro label each time it is enabled: from the final-category phase through game
 * over it shows the final category name, otherwise the current category and points, such as
 * "Category 2 - 400".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class CatQuestionInfoBox : MonoBehaviour
    {
        private TextMeshProUGUI m_TextMeshProUGUI;

        void Start()
        {
            m_TextMeshProUGUI = GetComponent<TextMeshProUGUI>();
        }

        private void OnEnable()
        {
            if(JeoGameManager.Instance==null) return;
            string infoText;
            if (JeoGameManager.Instance.GamePhase >= (int)JeoGameManager.Phase.finalCategory && JeoGameManager.Instance.GamePhase <= (int)JeoGameManager.Phase.gameOver)
            {
                infoText = JeoGameData.Instance.finalCategoryName;
            }
            else
            {
                infoText = JeoGameManager.Instance.CurrentCategory + " - " + JeoGameManager.Instance.CurrentPoints;
            }

            // OnEnable can run before Start on the first activation, so the component is fetched
            // here when still missing.
            if (m_TextMeshProUGUI == null) Start();
            m_TextMeshProUGUI.text = infoText;
        }
    }
}
