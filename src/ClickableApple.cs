/*
 * An apple target whose Result reads and writes a two-digit number display. OnSet lays the digits
 * out for the current value and should follow each change to Result. The CanClick, Select and
 * Unselect overrides only pass through to the base class.
 */
using EduUtils.Visual;
using UnityEngine;

public class ClickableApple : AbstractClickableTarget
{
    [SerializeField]
    private ObjectSequenceNumberDisplay number;
    private Vector3[] numbersOriginalPositions;

    public override int Result
    {
        get => number.currentNumber;
        set => number.setNumber(value);
    }

    private void Awake()
    {
        // Saves both digits' resting spots so OnSet can restore them for two-digit values.
        numbersOriginalPositions = new[] {number.numbers[0].transform.localPosition, number.numbers[1].transform.localPosition};
    }

    public void OnSet()
    {
        // A one-digit value moves the second digit to (0, -0.4, 0). A two-digit value puts both
        // digits back.
        if (Result < 10)
        {
            number.numbers[1].transform.localPosition = new Vector3(0f, -0.4f, 0f);
        } else {
            for
                (int i = 0; i < number.numbers.Length; i++)
            {
                number.numbers[i].transform.localPosition = numbersOriginalPositions[i];
            }
        }
    }

    public override bool CanClick
    {
        get => base.CanClick;
        set
        {
            base.CanClick = value;
        }
    }

    public override void Select()
    {
        base.Select();
    }

    public override void Unselect()
    {
        base.Unselect();
    }
}
