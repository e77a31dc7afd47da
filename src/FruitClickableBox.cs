/*
 * A selectable fruit box that shows a fruit and an amount, holds a percentage, and reports
 * selection changes through FruitBoxClick.
 */
using System;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class FruitClickableBox : MonoBehaviour
{
    #region serialized fields

    [SerializeField] GameObject select = null;

    [SerializeField] ObjectSequence fruitSequence = null;

    [SerializeField] ObjectSequenceNumberDisplay number = null;

    #endregion

    #region properties

    public ObjectSequence FruitSequence
    {
        get => fruitSequence;
        private set => fruitSequence = value;
    }

    public Transform FruitTransform
    {
        get => FruitSequence.transform;
    }

    public int Percentage
    {
        get;
        private set;
    }

    #endregion

    #region events

    // handle single box 'check'

    public event Action<FruitClickableBox> FruitBoxClick;

    #endregion

    #region methods

    void Start()
    {
        // Clicks come through the added MouseEventSystem, and the box starts deselected.
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;

        Unselect();
    }

    void OnClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_DOWN || !_canClick)
            return;

        // Each click toggles the selection; listeners receive this box when it becomes selected
        // and null when it is deselected.
        select.SetActive(!select.activeSelf);

        FruitBoxClick?.Invoke(select.activeSelf ? this : null);
    }

    public void Lock()
    {
        // A locked box ignores clicks until Set is called for the next round.
        _canClick = false;
        Unselect();
    }

    public void Unselect()
    {
        select.SetActive(false);
    }

    /// <summary>
    /// Shows the fruit child at fruitIndex, displays number and stores percentage, which is the
    /// value the chart part is compared against.
    /// </summary>
    public void Set(int fruitIndex, int number, int percentage)
    {
        FruitSequence.gameObject.SetActive(true);
        FruitSequence.setCurrentChildIndex(fruitIndex);
        this.number.setNumber(number);

        Percentage = percentage;
        _canClick = true;
    }

    #endregion

    #region private fields

    private bool _canClick = true;

    #endregion
}
