/*
 * Shows as many category name fields as the board has rows and keeps the dropdown and the board in
 * step. The dropdown offers counts starting at minimumCats, so dropdown value 0 means 3 categories
 * and 2 means 5.
 */
using TMPro;
using UnityEngine;

namespace Categories
{
    public class JeoCatManager : MonoBehaviour
    {
        int currentCats = 5;
        public int minimumCats = 3;
        public JeoCatField[] categories;
        public TMP_Dropdown catDropDown;
        public JeoBackendBoard board;

        public void SetCategoryLabels(int numberActive)
        {
            currentCats = numberActive;

            for (var i = 0; i < categories.Length; i++)
            {
                // Every field is refreshed, hidden ones included, so names reappear intact when
                // the count grows.
                categories[i].SetField(JeoGameData.Instance.categoryNames[i]);
                categories[i].gameObject.SetActive(true);
            }

            for (var i = currentCats; i < categories.Length; i++)
            {
                categories[i].gameObject.SetActive(false);
            }

            catDropDown.value=currentCats-minimumCats;
        }

        public void SetNumberOfCats(int value)
        {
            SetCategoryLabels(value+minimumCats);
            board.SetRows(value+minimumCats);
        }
    }
}
