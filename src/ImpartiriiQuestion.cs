/*
 * Builds a division question from digit objects. Init copies each answer digit into its question
 * digit and hides question digits whose answer entry is marked skip. Calc then joins the question
 * digits into two integers, divides them, and writes the quotient's digits into termen3, hiding
 * positions it does not need. Calc reads the question digits, so Init must fill them first.
 */
using UnityEngine;

public class ImpartiriiQuestion : MonoBehaviour
{
    public ImpartiriiNumber [] termen1Raspuns;
    public ImpartiriiNumber [] termen2Raspuns;
    public ImpartiriiNumber [] termen1Intrebare;
    public ImpartiriiNumber [] termen2Intrebare;
    public ImpartiriiNumber [] termen3;
    public GameObject [] badHovers;
    public GameObject [] hovers;

    [ReadOnly]
    public int number1;

    [ReadOnly]
    public int number2;

    [ReadOnly]
    public int finalNumber;

    public int numberLenght;

    public bool question1, question2;

    public void Init()
    {
        for(int i = 0 ; i < termen1Intrebare.Length ; i++)
        {
            termen1Intrebare[i].currentNumber = termen1Raspuns[i].currentNumber;
            termen1Intrebare[i].number.setCurrentChildIndex(termen1Intrebare[i].currentNumber);
        }

        for(int i = 0 ; i < termen2Intrebare.Length ; i++)
        {
            termen2Intrebare[i].currentNumber = termen2Raspuns[i].currentNumber;
            termen2Intrebare[i].number.setCurrentChildIndex(termen2Intrebare[i].currentNumber);

            if(termen2Raspuns[i].skip)
            {
                termen2Intrebare[i].gameObject.SetActive(false);
            }
        }

        Calc();
    }

    public void Calc()
    {
        number1 = GetNumber(termen1Intrebare);
        number2 = GetNumber(termen2Intrebare);
        
        // Integer division, which truncates; a divisor of 0 throws DivideByZeroException.
        finalNumber = number1/number2;

        char [] digits = finalNumber
                     .ToString()
                    .ToCharArray();

        int finalNumberLenght = digits.Length;
        int diff              = numberLenght - finalNumberLenght;

        if(diff > 0)
        {
            // Marks the last diff entries of termen3 to be hidden; with numberLenght 3 and a
            // quotient of 21, diff is 1 and termen3[2] is hidden.
            for(int numberIndex = termen3.Length - 1 ; numberIndex > termen3.Length - 1 - diff; numberIndex --)
            {
                termen3[numberIndex].skip = true;
            }
        }

        // Reversed so termen3[0] gets the units digit: 21 puts 1 in termen3[0] and 2 in
        // termen3[1].
        System.Array.Reverse(digits);

        for (int i = 0; i < digits.Length; i++)
        {
            termen3[i].currentNumber = int.Parse(digits[i].ToString());
            termen3[i].number.setCurrentChildIndex(termen3[i].currentNumber);
        } 

        for(int i = 0 ; i < termen3.Length ; i ++)
        {
            if(termen3[i].skip)
            {
                termen3[i].gameObject.SetActive(false); 
            }
        }

        // hovers is indexed with the length of badHovers, so it needs at least as many entries.
        for(int i = 0 ; i < badHovers.Length ; i ++)
        {
            badHovers[i].SetActive(false);
            hovers[i].SetActive(false);
        }
    }

    /// <summary>
    /// Joins digits in array order, most significant first, so 8 and 4 give 84; an empty array
    /// gives an empty string, which int.Parse rejects.
    /// </summary>
    int GetNumber(ImpartiriiNumber [] cifre)
    {
        string finalString = "";

        for(int i = 0 ; i < cifre.Length ; i ++)
        {
            finalString += cifre[i].currentNumber.ToString();        
        }

        return int.Parse(finalString);
    }
}
