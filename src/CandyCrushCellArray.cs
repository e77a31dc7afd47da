/*
 * Serializable MultiDimensionalArray of CandyCrushCell entries, sized through the base
 * constructor.
 */
using UnityEngine;
using System;
using EduUtils.Common;

[Serializable]
public class CandyCrushCellArray : MultiDimensionalArray<CandyCrushCell>
{
    public CandyCrushCellArray(int size) : base(size)
    {
    }
}
