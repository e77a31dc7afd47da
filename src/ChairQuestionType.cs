using EduUtils.GameUtil;
using MathUtil;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a calculation layout with random terms and hides chosen signs behind chairs.
/// </summary>
public class ChairQuestionType : MonoBehaviour
{
    #region field
    public ChairSign[] terms1;
    public ChairSign[] terms2;
    public ChairSign[] termsMultipli;
    public ChairSign[] signs;
    public ChairSign[] signWithChairs;
    public int numberChair;

    private List<int> usedNumber;

    #endregion

    #region method
    public void Question()
    {
        usedNumber = new List<int>();

        for (int i = 0; i < signWithChairs.Length; i++)
        {
            signWithChairs[i].SetChair(false);
        }

        Randomizer term1 = new Randomizer(terms1[0].minRange, terms1[0].maxRange);
        Randomizer sign1 = new Randomizer(signs[0].minRange, signs[0].maxRange);


        Randomizer random = new Randomizer(signWithChairs);

        int firstTerm = term1.getRandom();
        int secondTerm = term1.getRandom();
        int multiplier = term1.getRandom();

        int sign = sign1.getRandom();


        // When the sign equals the lowest value of its range, the first term must not be smaller than
        // the second; the multiplier is blocked during rerolls so the new terms differ from it.
        if (sign == signs[0].minRange)
            while (secondTerm > firstTerm)
            {
                term1.randomRule.Reset();
                term1.randomRule.addBlock(multiplier);
                firstTerm = term1.getRandom();
                secondTerm = term1.getRandom();
            }

        for (int i = 0; i < terms1.Length; i++)
        {
            terms1[i].SetSign(firstTerm);
        }

        for (int i = 0; i < terms2.Length; i++)
        {
            terms2[i].SetSign(secondTerm);
        }
        for (int i = 0; i < termsMultipli.Length; i++)
        {
            termsMultipli[i].SetSign(multiplier);
        }

        for (int i = 0; i < signs.Length; i++)
        {
            signs[i].SetSign(sign);
        }

        for (int i = 0; i < numberChair; i++)
        {
            int random_sign = random.getRandom();
            // Rerolls if the chosen sign shows a number already hidden, but only once per earlier
            // entry, so duplicates can still occur.
            for (int k = 0; k < usedNumber.Count; k++)
            {
                if (signWithChairs[usedNumber[k]].chair.number == signWithChairs[random_sign].chair.number)
                    random_sign = random.getRandom();
            }

            usedNumber.Add(random_sign);
            signWithChairs[random_sign].SetChair(true);
        }


    }
    #endregion
}
