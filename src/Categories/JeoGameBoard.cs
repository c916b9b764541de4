/*
 * The Categories board: its categories, laid side by side (horizontal board, each category a
 * column of tiles) or stacked (vertical board, each category a row).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class JeoGameBoard : MonoBehaviour
    {
        public JeoCategoryScript[] categories;
        public HVLayoutGroup layout;

        public void SetLayout(bool horizontal)
        {
            layout.isVertical = !horizontal;
            foreach (JeoCategoryScript category in categories)
            {
                category.layoutGroup.isVertical = horizontal;
            }
        }
    }
}
