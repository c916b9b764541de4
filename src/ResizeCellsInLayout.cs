/*
 * On Start, stores the cell size of the GridLayoutGroup on this object in defaultSize; the object
 * must have that component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResizeCellsInLayout : MonoBehaviour
{
	private Vector2 defaultSize;
	private int defaultColumns;

	void Start()
	{
        defaultSize = GetComponent<GridLayoutGroup>().cellSize;
	}
}
