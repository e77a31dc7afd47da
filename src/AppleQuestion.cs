using UnityEngine;

/// <summary>
/// Works out a two-term question from the digits its terms show and writes the result into the
/// answer digits, units first, as a written calculation is filled in. Answer slots past the
/// result's first digit are marked skip and hold 0.
/// </summary>
public class AppleQuestion : MonoBehaviour
{
    /// <summary>
    /// Digits of each term, most significant first. A hidden digit is not part of its term.
    /// </summary>
    public AppleNumber[] firstTerm;
    public AppleNumber[] secondTerm;

    public MathUtil.MathOperation operation;

    /// <summary>
    /// Units digit first; the first slot is never skipped.
    /// </summary>
    public AppleNumber[] answers;

    [ReadOnly]
    public int result;

    public void Init()
    {
        MathUtil.SimpleCalc.Create(GetNumber(firstTerm), GetNumber(secondTerm), operation, out MathUtil.SimpleCalc calc);
        result = calc.getResult();

        int rest = result;
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].skip = i > 0 && rest == 0;
            answers[i].currentNumber = rest % 10;
            answers[i].number.setCurrentChildIndex(answers[i].currentNumber);
            rest /= 10;
        }
    }

    /// <summary>
    /// Reads the digits as shown, so a term that another script shows (as CandyGameManager shows
    /// its calc) counts too, and brings each currentNumber in step with its digit.
    /// </summary>
    int GetNumber(AppleNumber[] digits)
    {
        int value = 0;
        foreach (AppleNumber digit in digits)
        {
            if (digit.gameObject.activeSelf)
            {
                digit.currentNumber = (int)digit.number.CurrentChildIndex;
                value = value * 10 + digit.currentNumber;
            }
        }
        return value;
    }
}
