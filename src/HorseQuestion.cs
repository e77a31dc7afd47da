/*
 * Mirrors the generated digits from the termen*Raspuns arrays into the question and figure
 * displays, each AppleNumber showing its digit as the matching child of its sequence. Init also
 * runs Calc, which joins each term's digits into an integer, adds the three terms and writes the
 * sum's decimal digits left to right into termen4Intrebare. HorseGameManager calls Init and then
 * InitFigura after generating digits.
 */
using UnityEngine;
using EduUtils.Visual;

public class HorseQuestion : MonoBehaviour
{

    public AppleNumber[] termen1Raspuns, termen2Raspuns, termen3Raspuns;
    public AppleNumber[] termen1Intrebare;
    public AppleNumber[] termen2Intrebare;
    public AppleNumber[] termen3Intrebare;
    public AppleNumber[] termen4Intrebare;
    public AppleNumber[] termen1Figura;
    public AppleNumber[] termen2Figura;
    public AppleNumber[] termen3Figura;

    [ReadOnly]
    public int number1;
    [ReadOnly]
    public int number2;
    [ReadOnly]
    public int number3;
    [ReadOnly]
    public int finalNumber;
    public int numberLenght;

    public void Init()
    {
        // Indexes each Raspuns array by its display's length, so each Raspuns array must be at
        // least as long as its display.
        for (int i = 0; i < termen1Intrebare.Length; i++)
        {
            termen1Intrebare[i].currentNumber = termen1Raspuns[i].currentNumber;
            termen1Intrebare[i].number.setCurrentChildIndex(termen1Intrebare[i].currentNumber);
        }
        for (int i = 0; i < termen2Intrebare.Length; i++)
        {
            termen2Intrebare[i].currentNumber = termen2Raspuns[i].currentNumber;
            termen2Intrebare[i].number.setCurrentChildIndex(termen2Intrebare[i].currentNumber);
        }
        for (int i = 0; i < termen3Intrebare.Length; i++)
        {
            termen3Intrebare[i].currentNumber = termen3Raspuns[i].currentNumber;
            termen3Intrebare[i].number.setCurrentChildIndex(termen3Intrebare[i].currentNumber);
        }

        Calc();
    }

    public void InitFigura()
    {
        for (int i = 0; i < termen1Figura.Length; i++)
        {
            termen1Figura[i].currentNumber = termen1Raspuns[i].currentNumber;
            termen1Figura[i].number.setCurrentChildIndex(termen1Figura[i].currentNumber);
        }
        for (int i = 0; i < termen2Figura.Length; i++)
        {
            termen2Figura[i].currentNumber = termen2Raspuns[i].currentNumber;
            termen2Figura[i].number.setCurrentChildIndex(termen2Figura[i].currentNumber);
        }
        for (int i = 0; i < termen3Figura.Length; i++)
        {
            termen3Figura[i].currentNumber = termen3Raspuns[i].currentNumber;
            termen3Figura[i].number.setCurrentChildIndex(termen3Figura[i].currentNumber);
        }
    }

    public void Calc()
    {
        number1 = GetNumber(termen1Intrebare);
        number2 = GetNumber(termen2Intrebare);
        number3 = GetNumber(termen3Intrebare);

        // For example, 47 + 25 + 13 = 85 puts 8 in termen4Intrebare[0] and 5 in [1]; only as many
        // entries as the sum has digits are written.
        finalNumber = number1 + number2 + number3;
        char[] numbers = finalNumber.ToString().ToCharArray();
        for (int i = 0; i < numbers.Length; i++)
        {
            termen4Intrebare[i].currentNumber = int.Parse(numbers[i].ToString());
            termen4Intrebare[i].number.setCurrentChildIndex(termen4Intrebare[i].currentNumber);
        }
    }

    int GetNumber(AppleNumber[] cifre)
    {
        // Concatenates digits in array order, so index 0 is the most significant: [0, 5] gives
        // "05", which parses as 5.
        string str = "";
        for (int i = 0; i < cifre.Length; i++)
        {
            str += cifre[i].currentNumber.ToString();
        }
        return int.Parse(str);
    }
}
