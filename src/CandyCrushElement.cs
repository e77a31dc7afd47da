using DG.Tweening;
using UnityEngine;

/// <summary>
/// A candy on the board. While it explodes, the cell holding it is not ready.
/// </summary>
public class CandyCrushElement : MonoBehaviour
{
    public bool isExploding { get; private set; }

    /// <summary>
    /// Scales the candy back from the selected scale to its normal size.
    /// </summary>
    public void UnSelect()
    {
        transform.DOScale(Vector3.one, CandyCrushConfig.getInstance().selectedAnimLength);
    }
}
