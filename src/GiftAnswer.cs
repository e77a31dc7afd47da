/*
 * Fills toy displays and answer cards, with the correct total on one randomly chosen card.
 */
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class GiftAnswer : MonoBehaviour
{
    #region field
    public GiftQuestion question;
    public GiftTypeNumber[] answers;
    public ObjectSequence[] toys;

    [ReadOnly] public int goodAnswer;


    #endregion

    #region method

    public void Answers(Randomizer toyRandom)
    {


        for (int i = 0; i < toys.Length; i++)
        {
            // When the randomizer runs out its rule is reset, so toys repeat once every choice is
            // used.
            if (!toyRandom.randomRule.hasNumbersLeft())
                toyRandom.randomRule.Reset();


            toys[i].setCurrentChildIndex(toyRandom.getRandom());

        }

        // Example with four answers: BadQuestion runs three times; after the shuffle answers[0]
        // gets the good total and answers[1..3] get badTotalList[0..2].
        for (int i = 0; i < answers.Length - 1; i++)
            question.BadQuestion();

        goodAnswer = question.goodTotal;

        ArrayUtils.randomize(ref answers);

        for (int i = 0; i < answers.Length; i++)
        {
            if (i == 0)
                answers[i].SetNumber(goodAnswer);
            if (i != 0)
                answers[i].SetNumber(question.badTotalList[i - 1]);
        }


    }

    #endregion
}
