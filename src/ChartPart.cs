using System;
using EduUtils.Events;
using UnityEngine;

/// <summary>
/// A slice of the pie chart; a click on it reports its percentage.
/// </summary>
public class ChartPart : MonoBehaviour
{
    [SerializeField] private int percentage = 0;

    public event Action<int, ChartPart> OnPartClick;

    /// <summary>
    /// Where matched fruit and stars go: the slice's own position.
    /// </summary>
    public Vector3 OriginPos
    {
        get => transform.position;
    }

    void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;
    }

    void OnClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            OnPartClick?.Invoke(percentage, this);
        }
    }
}
