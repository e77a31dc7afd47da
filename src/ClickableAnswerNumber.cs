using System;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// An answer button of the rounding puzzle: a shape showing a number. A click reports the number
/// rounded to the nearest hundred and to the nearest ten, halves rounding up.
/// </summary>
public class ClickableAnswerNumber : MonoBehaviour
{
    [SerializeField] private SpriteRenderer shape;
    [SerializeField] private ObjectSequenceNumberDisplay numberDisplay;

    private int number;

    public event Action<ClickableAnswerNumber, int, int> OnAnswerClick;

    void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;
    }

    void OnClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            OnAnswerClick?.Invoke(this, (number + 50) / 100 * 100, GetRoundedNumberToNearestTen());
        }
    }

    /// <summary>
    /// Shows the number on the given shape, tinted with the given colour.
    /// </summary>
    public void Init(int number, Sprite sprite, Color color)
    {
        this.number = number;
        shape.sprite = sprite;
        shape.color = color;
        numberDisplay.setNumber(number);
    }

    public int GetRoundedNumberToNearestTen()
    {
        return (number + 5) / 10 * 10;
    }

    /// <summary>
    /// Shrinks the button briefly and back; a running scale tween is finished first.
    /// </summary>
    public void OnBadAnswer()
    {
        transform.DOKill(true);
        transform.DOScale(transform.localScale * 0.8f, 0.15f).SetLoops(2, LoopType.Yoyo);
    }
}
