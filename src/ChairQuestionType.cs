/*
 * Lays out one random calculation on a set of sign displays: it draws three terms and a sign,
 * writes each into its display group, and turns a number of signs into chairs.
 */
using EduUtils.GameUtil;
using MathUtil;
using System.Collections.Generic;
using UnityEngine;

public class ChairQuestionType : MonoBehaviour
{
    #region field
    public ChairSign[] terms1;
    public ChairSign[] terms2;
    public ChairSign[] termsMultipli;
    public ChairSign[] signs;
    public ChairSign[] signWithChairs;
    public int numberChair;

    private List<int> usedChairIndexes;

    #endregion

    #region method
    public void Question()
    {
        // A fresh list on each call, so chair choices from the previous round do not carry over.
        usedChairIndexes = new List<int>();

        // Every sign is shown and its chair hidden before new chairs are chosen.
        for (int i = 0; i < signWithChairs.Length; i++)
        {
            signWithChairs[i].SetChair(false);
        }

        // All three terms share the range of the first terms1 entry, and the sign uses the range
        // of the first signs entry.
        Randomizer termRandom = new Randomizer(terms1[0].minRange, terms1[0].maxRange);
        Randomizer signRandom = new Randomizer(signs[0].minRange, signs[0].maxRange);


        Randomizer chairRandom = new Randomizer(signWithChairs);

        int firstTerm = termRandom.getRandom();
        int secondTerm = termRandom.getRandom();
        int multiplier = termRandom.getRandom();

        int sign = signRandom.getRandom();


        // When the sign equals the lowest value of its range, the first term must not be smaller than
        // the second; the multiplier is blocked during rerolls so the new terms differ from it.
        if (sign == signs[0].minRange)
            while (secondTerm > firstTerm)
            {
                termRandom.randomRule.Reset();
                termRandom.randomRule.addBlock(multiplier);
                firstTerm = termRandom.getRandom();
                secondTerm = termRandom.getRandom();
            }

        // Every display in a group receives the same value, so a term reads the same wherever it
        // appears.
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

        // numberChair signs are replaced by their chairs; when a drawn sign's chair number equals
        // one already used, a new index is drawn.
        for (int i = 0; i < numberChair; i++)
        {
            int chairIndex = chairRandom.getRandom();
            for (int k = 0; k < usedChairIndexes.Count; k++)
            {
                if (signWithChairs[usedChairIndexes[k]].chair.number == signWithChairs[chairIndex].chair.number)
                    chairIndex = chairRandom.getRandom();
            }

            usedChairIndexes.Add(chairIndex);
            signWithChairs[chairIndex].SetChair(true);
        }


    }
    #endregion
}
