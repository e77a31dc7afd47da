/*
 * Sets up one equation across three forms. Each Init method writes two operands and the computed
 * answer as asked numbers on each form and its numberScript. It then runs SetHoverLenghtAndNumber
 * on every form and shows each number. The manager calls one Init per instance and chains the
 * results, so each returned answer becomes an operand of the next question.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Sound;

public class FormsMathQuestion : MonoBehaviour
{
    public FormsMathForm[] formsQuestion1;
    public FormsMathForm[] formsQuestion2;
    public FormsMathForm[] formsQuestion3;
    public FormsMathForm[] formsQuestion4;
    /// <summary>
    /// Answer from the last Init call on this instance; each call overwrites it.
    /// </summary>
    public int unknowNumber;

    public int InitQuestion1(int knowNumber)
    {
        // Squares the input, so forms 0 and 1 ask k and form 2 asks k*k (4, 4 and 16). At least
        // three forms are needed, and any form past index 2 only gets SetHoverLenghtAndNumber.
        unknowNumber = knowNumber * knowNumber;

        for (int i = 0; i < 2; i++)
        {
            formsQuestion1[i].askedNumber = knowNumber;
            formsQuestion1[i].numberScript.askedNumber = knowNumber;
            formsQuestion1[i].SetNumberForm(knowNumber);
        }
        formsQuestion1[2].askedNumber = unknowNumber;
        formsQuestion1[2].numberScript.askedNumber = unknowNumber;

        for (int i = 0; i < formsQuestion1.Length; i++)
        {
            formsQuestion1[i].SetHoverLenghtAndNumber();
        }

        formsQuestion1[0].SetNumberForm(knowNumber);
        formsQuestion1[1].SetNumberForm(knowNumber);
        formsQuestion1[2].SetNumberForm(unknowNumber);

        return unknowNumber;
    }

    public int InitQuestion2(int knowNumber1, int knowNumber2)
    {
        // Form 2 asks knowNumber2 - knowNumber1, so 4 and 16 give 12.
        unknowNumber = knowNumber2 - knowNumber1;

        formsQuestion2[0].askedNumber = knowNumber1;
        formsQuestion2[0].numberScript.askedNumber = knowNumber1;
        formsQuestion2[1].askedNumber = knowNumber2;
        formsQuestion2[1].numberScript.askedNumber = knowNumber2;
        formsQuestion2[2].askedNumber = unknowNumber;
        formsQuestion2[2].numberScript.askedNumber = unknowNumber;

        for (int i = 0; i < formsQuestion2.Length; i++)
        {
            formsQuestion2[i].SetHoverLenghtAndNumber();
        }

        formsQuestion2[0].SetNumberForm(knowNumber1);
        formsQuestion2[1].SetNumberForm(knowNumber2);
        formsQuestion2[2].SetNumberForm(unknowNumber);

        return unknowNumber;
    }

    public int InitQuestion3(int knowNumber1, int knowNumber2)
    {
        // Integer division drops any remainder, so 12 / 4 gives 3.
        unknowNumber = knowNumber2 / knowNumber1;

        formsQuestion3[0].askedNumber = knowNumber1;
        formsQuestion3[0].numberScript.askedNumber = knowNumber1;
        formsQuestion3[1].askedNumber = knowNumber2;
        formsQuestion3[1].numberScript.askedNumber = knowNumber2;
        formsQuestion3[2].askedNumber = unknowNumber;
        formsQuestion3[2].numberScript.askedNumber = unknowNumber;

        for (int i = 0; i < formsQuestion3.Length; i++)
        {
            formsQuestion3[i].SetHoverLenghtAndNumber();
        }

        formsQuestion3[0].SetNumberForm(knowNumber1);
        formsQuestion3[1].SetNumberForm(knowNumber2);
        formsQuestion3[2].SetNumberForm(unknowNumber);

        return unknowNumber;
    }

    public void InitQuestion4(int knowNumber)
    {
        // Forms 0 and 1 ask the input and form 2 asks input / input, which is 1 for any nonzero
        // input; nothing is returned.
        unknowNumber = knowNumber / knowNumber;

        for (int i = 0; i < 2; i++)
        {
            formsQuestion4[i].askedNumber = knowNumber;
            formsQuestion4[i].numberScript.askedNumber = knowNumber;
        }
        formsQuestion4[2].askedNumber = unknowNumber;
        formsQuestion4[2].numberScript.askedNumber = unknowNumber;

        for (int i = 0; i < formsQuestion4.Length; i++)
        {
            formsQuestion4[i].SetHoverLenghtAndNumber();
        }

        formsQuestion4[0].SetNumberForm(knowNumber);
        formsQuestion4[1].SetNumberForm(knowNumber);
        formsQuestion4[2].SetNumberForm(unknowNumber);
    }
}
