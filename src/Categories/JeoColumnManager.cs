/*
 * Shows as many point-value fields as the board has columns, filling each from
 * JeoGameData.columnScores, and maps dropdown positions to column counts offset by minimumColumns.
 */
using TMPro;
using UnityEngine;

namespace Categories
{
    public class JeoColumnManager : MonoBehaviour
    {
        int currentColumns = 5;
        public int minimumColumns = 3;
        public JeoColumnScore[] columns;
        public TMP_Dropdown columnDropDown;
        public JeoBackendBoard board;

        public void SetColumnLabels(int numberActive)
        {
            currentColumns = numberActive;

            for (var i = 0; i < columns.Length; i++)
            {
                columns[i].SetField(JeoGameData.Instance.columnScores[i]);
                columns[i].gameObject.SetActive(true);
            }

            for (var i = currentColumns; i < columns.Length; i++)
            {
                columns[i].gameObject.SetActive(false);
            }

            // With minimumColumns 3, four active columns put the dropdown at 1; SetNumberOfColumns
            // reverses this and resizes the board.
            columnDropDown.value = currentColumns - minimumColumns;
        }

        public void SetNumberOfColumns(int value)
        {
            SetColumnLabels(value + minimumColumns);
            board.SetColumns(value + minimumColumns);
        }
    }
}
