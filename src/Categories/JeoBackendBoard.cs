/*
 * Holds the editor's preview grid of question tiles in a two-dimensional array indexed [x, y],
 * where each y value has its own HorizontalLayoutGroup row. GenerateTiles builds the grid and
 * wires each tile's click to the wager panel; SetColumns, SetRows and SetSize then show only the
 * first xSize tiles of the first ySize rows without destroying the rest. GetTiles and SetTiles
 * convert between the grid and a flat array laid out row by row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class JeoBackendBoard : MonoBehaviour
    {
        public JeoCatManager categoryGroup;
        public JeoColumnManager columnGroup;
        public HorizontalLayoutGroup[] rowGroups;
        public JeoBackendPreviewButton prefabObject;
        public JeoWagerPanel wagerPanel;
        public JeoBackendPreviewButton[,] previewTiles;

        private GridLayoutGroup layout;
        public int xSize = 5, ySize = 5;

        public void Start()
        {
            if (layout == null) layout = GetComponent<GridLayoutGroup>();
        }

        public JeoBackendPreviewButton GetTile(int index)
        {
            // The index is read as five tiles per row, so index 7 maps to x 2, y 1.
            var x = index % 5;
            var y = index / 5;
            return previewTiles[x, y];
        }

        public JeoBackendPreviewButton[] GetTiles()
        {
            var tileArray =
                new JeoBackendPreviewButton[previewTiles.GetLength(0) * previewTiles.GetLength(1)];
            for (var x = 0; x < previewTiles.GetLength(0); x++)
            {
                for (var y = 0; y < previewTiles.GetLength(1); y++)
                {
                    // Flat index is x + y * width; in a 5-wide grid tile (3, 2) lands at 13.
                    tileArray[x + y * previewTiles.GetLength(0)] = previewTiles[x, y];
                }
            }

            return tileArray;
        }

        public void SetTiles(JeoBackendPreviewButton[] tempArray)
        {
            for (var x = 0; x < previewTiles.GetLength(0); x++)
            {
                for (var y = 0; y < previewTiles.GetLength(1); y++)
                {
                    // tempArray must hold at least width * height tiles in the same row-by-row
                    // order that GetTiles produces.
                    previewTiles[x, y] = tempArray[x + y * previewTiles.GetLength(0)];
                }
            }
        }

        public void GenerateTiles(int thisX, int thisY)
        {
            if (previewTiles != null)
            {
                // Old tiles are destroyed before the array is replaced, so regenerating does not
                // leave stale objects in the rows.
                foreach (var tile in previewTiles)
                    Destroy(tile.gameObject);
            }
            previewTiles = new JeoBackendPreviewButton[thisX, thisY];
            for (var i = 0; i < thisX; i++)
            {
                for (var j = 0; j < thisY; j++)
                {
                    var tile = Instantiate(prefabObject);
                    // Tiles with the same j share a row group, so rowGroups needs at least thisY
                    // entries.
                    tile.transform.SetParent(rowGroups[j].transform);
                    tile.xIndex = i;
                    tile.yIndex = j;
                    // tile is declared inside the loop, so each listener captures its own tile.
                    tile.GetComponent<Button>().onClick.AddListener(() => { wagerPanel.Activate(tile); });
                    previewTiles[i, j] = tile;
                }
            }

            xSize = thisX;
            ySize = thisY;
        }

        public void SetColumns(int columns)
        {
            xSize = columns;
            // SetColumns and SetRows also store the new size in JeoGameData; SetSize only updates
            // the board and its labels.
            JeoGameData.Instance.currentColumns = xSize;
            AdjustTileVisible();
        }

        public void SetRows(int rows)
        {
            ySize = rows;
            JeoGameData.Instance.currentRows = ySize;
            AdjustTileVisible();
        }

        public void SetSize(int columns, int rows)
        {
            columnGroup.SetColumnLabels(columns);
            categoryGroup.SetCategoryLabels(rows);
            xSize = columns;
            ySize = rows;
            AdjustTileVisible();
        }

        public void AdjustTileVisible()
        {
            for (var i = 0; i < ySize; i++)
            {
                rowGroups[i].gameObject.SetActive(true);
            }

            // Rows past ySize up to the array's height are hidden rather than destroyed, so a
            // later larger size can show them again.
            for (var i = ySize; i < previewTiles.GetLength(1); i++)
            {
                rowGroups[i].gameObject.SetActive(false);
            }

            for (var j = 0; j < previewTiles.GetLength(1); j++)
            {
                for (var i = 0; i < xSize; i++)
                {
                    previewTiles[i, j].gameObject.SetActive(true);
                }

                for (var i = xSize; i < previewTiles.GetLength(0); i++)
                {
                    previewTiles[i, j].gameObject.SetActive(false);
                }
            }
        }
    }
}
