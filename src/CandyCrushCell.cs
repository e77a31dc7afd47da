/*
 * Holds at most one candy for a grid cell. An added candy is reparented under the cell and either
 * snapped to the cell's origin or tweened there at the configured fall speed, and AnimationDone is
 * raised when the tween completes. The class also runs in edit mode, so the cell's grid position
 * is fetched from the parent grid on Start when it is unset, or on demand through ReCalcPosition.
 */
using EduUtils.GameUtil;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;


[ExecuteInEditMode]
public class CandyCrushCell : MonoBehaviour
{
    public GridPoint position;
    public bool ReCalcPosition = false;

    public event UnityAction<CandyCrushCell> AnimationDone;
    public bool HasCandy { get { return currentCandy != null; } }
    public CandyCrushElement currentCandy;


    public bool isReady
    {
        get
        {
            if (!HasCandy)
                return true;
            if (currentCandy.isExploding)
            {
                return false;
            }
            // The comparison is exact, so a candy still moving toward the origin keeps the cell
            // not ready.
            return currentCandy.transform.localPosition == Vector3.zero;
        }
    }

    void Start()
    {
        if (Application.isEditor && position == null)
        {
            calculatePosition();
        }
    }

    void calculatePosition()
    {
        position = gameObject.GetComponentInParent<CandyCrushGrid>().getPositionOfDirectChild(this);
    }

    public void AddCandy(CandyCrushElement candy, bool animated = true)
    {
        this.currentCandy = candy;
        currentCandy.transform.parent = transform;

        if (animated)
        {
            currentCandy.transform.DOLocalMove(Vector3.zero,
                CandyCrushConfig.getInstance().candyFallSpeed).SetEase(Ease.Linear).OnComplete(() => {
                    if (AnimationDone != null)
                        AnimationDone(this);
                });

        }
        else
        {
            currentCandy.transform.localPosition = Vector3.zero;
        }
    }

    void Update()
    {
        if (ReCalcPosition)
        {
            ReCalcPosition = false;
            calculatePosition();
        }
    }

    public override string ToString()
    {
        if (HasCandy)
            return name + " Candy:" + currentCandy;

        return name + " Candy: null";
    }

    public void RemoveCandy()
    {
        // Deselects the candy before dropping the reference; the candy's parent is left unchanged.
        currentCandy.UnSelect();
        currentCandy = null;
    }
}
