using System;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A grid of scene objects, kept row by row: grid[row].elements[col].
    /// </summary>
    [Serializable]
    public class GridRep
    {
        [Serializable]
        public class Row
        {
            public GameObject[] elements;
        }

        public Row[] rows;

        public int Length => rows.Length;

        public Row this[int row] => rows[row];

        /// <summary>
        /// The row and column of an element of the grid itself (not of an object below one);
        /// null when the object is not one.
        /// </summary>
        public GridPoint getPositionOfDirectChild(GameObject child)
        {
            for (int row = 0; row < rows.Length; row++)
            {
                int col = Array.IndexOf(rows[row].elements, child);
                if (col >= 0)
                {
                    return new GridPoint(row, col);
                }
            }
            return null;
        }
    }
}
