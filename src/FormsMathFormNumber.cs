/*
 * Shows a number either as one digit or as two, chosen by the oneDigit and twoDigit flags, with a
 * hover marker for each digit. SetNumber and SetHoverNumber split a value into decimal digits,
 * most significant first, and give one digit to each display or hover. SetHoverActive and
 * SetNumberActive show or hide the parts of the current mode. CheckNumber tests visibility, not
 * values. The flags must be set before any of these calls: with neither set, the calls do nothing
 * and CheckNumber returns false.
 */
using UnityEngine;
using EduUtils.Visual;

public class FormsMathFormNumber : MonoBehaviour
{
    public ObjectSequence numberSequence;

    public ObjectSequence oneDigitSequence;
    public FormsMathFormNumberHover oneDigitHover;

    public ObjectSequence[] twoDigitSequence;
    public FormsMathFormNumberHover[] twoDigitHover;

    public int askedNumber;

    public bool oneDigit;
    public bool twoDigit;

    public void SetNumber(int numberToSet)
    {
        string numberString = numberToSet.ToString();

        if(oneDigit)
        {
            // The value is used directly as the child index, so it should be a single digit.
            oneDigitSequence.setCurrentChildIndex(numberToSet);
        }

        if(twoDigit)
        {
            // For 47, twoDigitSequence[0] shows 4 and twoDigitSequence[1] shows 7.
            char[] digits = numberString.ToCharArray();

            for(int i = 0; i < digits.Length; i ++)
            {
                int digit = int.Parse(digits[i].ToString());
                twoDigitSequence[i].setCurrentChildIndex(digit);
            }
        }
    }

    public void SetHoverActive(bool active)
    {
        if (oneDigit)
        {
            // Hovers with canBeEdit false keep their current state.
            if(oneDigitHover.canBeEdit)
            {
                oneDigitHover.gameObject.SetActive(active);
            }            
        }

        if (twoDigit)
        {
            for (int i = 0; i < twoDigitHover.Length; i++)
            {
                if (twoDigitHover[i].canBeEdit)
                {
                    twoDigitHover[i].gameObject.SetActive(active);
                }
            }
        }
    }

    public void SetNumberActive(bool active)
    {
        if (oneDigit)
        {
            oneDigitSequence.gameObject.SetActive(active);
        }

        if (twoDigit)
        {
            for (int i = 0; i < twoDigitHover.Length; i++)
            {
                twoDigitSequence[i].gameObject.SetActive(active);
            }
        }
    }

    public void SetHoverNumber()
    {
        if (oneDigit)
        {
            oneDigitHover.askedNumber = askedNumber;
        }

        if (twoDigit)
        {
            char[] digits = askedNumber.ToString().ToCharArray();

            for(int i = 0; i < digits.Length; i ++)
            {
                int digit = int.Parse(digits[i].ToString());
                // For an asked 47, the first hover expects 4 and the second expects 7.
                twoDigitHover[i].askedNumber = digit;
            }
        }
    }

    public bool CheckNumber()
    {
        if (oneDigit)
        {
            if (oneDigitSequence.gameObject.activeInHierarchy)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if(twoDigit)
        {
            // Returns false at the first hidden digit, and also returns false for an empty array.
            bool result = false;

            for (int i = 0; i < twoDigitSequence.Length; i++)
            {
                if (twoDigitSequence[i].gameObject.activeInHierarchy)
                {
                    result = true;
                }
                else
                {
                    result = false;
                    return result;
                }
            }

            return result;
        }

        return false;
    }
}
