/*
 * Holds a chosen number and an asked answer for one form and hands display and checking to its
 * FormsMathFormNumber; SetHoverLenghtAndNumber picks the one- or two-digit layout from the asked
 * answer's digit count, then hides the hover and the digits.
 */
using UnityEngine;

public class FormsMathForm : MonoBehaviour
{
    public EduUtils.Visual.ObjectSequence formSequence;
    public FormsMathFormNumber numberScript;

    public int currentNumber;
    public int askedNumber;
    public bool canBeEdit = true;

    private void Start()
    {
        
    }

    public void SetNumberForm(int numberToSet)
    {
        currentNumber = numberToSet;
        // Stores the value and forwards it to the display, which draws it in whichever digit mode
        // is set.
        numberScript.SetNumber(numberToSet);
    }

    public void SetHoverLenghtAndNumber()
    {
        string numberString = askedNumber.ToString();

        // Answers whose string has any other length leave the layout and the flags unchanged.
        if (numberString.Length == 1)
        {
            // Child 0 is the one-digit layout, child 1 the two-digit one.
            numberScript.numberSequence.setCurrentChildIndex(0);
            // Each flag clears the other, so only the display of the answer's digit count is used.
            numberScript.oneDigit = true;
            numberScript.twoDigit = false;
            numberScript.SetHoverNumber();
            numberScript.SetHoverActive(false);
            numberScript.SetNumberActive(false);
        }

        if (numberString.Length == 2)
        {
            numberScript.numberSequence.setCurrentChildIndex(1);
            numberScript.twoDigit = true;
            numberScript.oneDigit = false;
            numberScript.SetHoverNumber();
            numberScript.SetHoverActive(false);
            numberScript.SetNumberActive(false);
        }
    }

    public bool CheckForm()
    {
        return numberScript.CheckNumber();
    }
}
