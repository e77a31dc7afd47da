using EduUtils.GameUtil;
using UnityEngine;

/// <summary>
/// The candy board: its cells are its direct children, row by row, columns cells to a row.
/// </summary>
public class CandyCrushGrid : MonoBehaviour
{
    public int columns = 8;

    /// <summary>
    /// The cell's row and column, from its place among the grid's children.
    /// </summary>
    public GridPoint getPositionOfDirectChild(CandyCrushCell cell)
    {
        int index = cell.transform.GetSiblingIndex();
        return new GridPoint(index / columns, index % columns);
    }
}
