/*
 * Fits a GridLayoutGroup to the board size stored in JeoGameData: it fixes the row count and picks
 * spacing from the row and column counts, so 4 rows and 3 columns give spacing (95, 35).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class GridCellAutoResize : MonoBehaviour
    {
        public GridLayoutGroup gridLayout;
        public int rowCount;
        public int columnCount;
        int rowSpacing, columnSpacing;

        void Start()
        {
        }

        public void RecaculateGrid()
        {
            rowCount = JeoGameData.Instance.currentRows;
            columnCount = JeoGameData.Instance.currentColumns;
            gridLayout = gameObject.GetComponent<GridLayoutGroup>();
            gridLayout.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            gridLayout.constraintCount = rowCount;
            // Counts other than 3, 4 or 5 keep the spacing from the previous call, or 0 on the
            // first call.
            if (rowCount == 3) rowSpacing = 65;
            if (rowCount == 4) rowSpacing = 35;
            if (rowCount == 5) rowSpacing = 10;
            if (columnCount == 3) columnSpacing = 95;
            if (columnCount == 4) columnSpacing = 45;
            if (columnCount == 5) columnSpacing = 10;
            gridLayout.spacing = new Vector2(columnSpacing, rowSpacing);
        }
    }
}
