/*
 * Runs a round-based calculation quiz: each round shows a generated calculation, shows candies for
 * the first question number, and has the player click buttons matching the answer digits slot by
 * slot. Start sets up sounds, the fade screen and button handlers, then calls PutQuestion.
 * doButtonClick compares each click with the slot at currentAnswer, advancing on a match and
 * taking a life for each new wrong button. After the last slot LoadLevel ends the game or fades,
 * and doFadeScreen builds the next round once the screen reports VISIBLE.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using MathUtil;
using System.Collections.Generic;
using UnityEngine;

public class CandyGameManager : CustomGameScript
{
    #region field
    public LifeHUD life;
    public SimpleCalcGenerator calcGnerator;

    public AudioClip goodFX;
    public AudioClip badFX;

    public ObjectSequence firstNumber;
    public ObjectSequenceNumberDisplay secondNumber;
    public ObjectSequence thirdNumber;
    public AppleNumber[] questionNumbers;
    public AppleNumber number;

    public GameObject[] candys;
    public AppleQuestion question1;
    public AppleNumber[] asnwers;

    public ObjectSequence[] buttons;
    public ObjectSequence[] hovers;

    [ReadOnly] public int currentAnswer;

    private bool canClick;

    /// <summary>
    /// Raised at the start of PutQuestion, so LoadLevel's check against toAsk counts the round just
    /// finished.
    /// </summary>
    [ReadOnly] public int asked;
    public int toAsk;

    private FadeScreen fadeScreen;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private AudibleSound badSound = null;

    private List<int> usedNumber = new List<int>();
    /// <summary>
    /// Wrong buttons already punished in the current slot; cleared on each correct click.
    /// </summary>
    private List<ObjectSequence> badClick = new List<ObjectSequence>();

    private Randomizer firstNumberRandom;
    private Randomizer secondNumberRandom;
    private SimpleCalc calc;
    #endregion

    #region model
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        foreach (var button in buttons)
            button.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doButtonClick;

        firstNumberRandom = new Randomizer(10, 99);
        calcGnerator.Configure();

        PutQuestion();
    }
    #endregion
    #region method
    private void doButtonClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            if (asnwers[currentAnswer].number.CurrentChildIndex == target.CurrentChildIndex)
            {
                canClick = false;
                badClick.Clear();

                // The tween id is the button's child index, so a button that is still pulsing gets
                // no second scale tween; the two yoyo loops return it to its start scale.
                if (!DOTween.IsTweening(target.CurrentChildIndex))
                    target.transform.DOScale(Vector3.one * 1.4f, .5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetId(target.CurrentChildIndex);

                sManager.Play(goodFXClip);
                Debug.Log("good");
                asnwers[currentAnswer].gameObject.SetActive(true);
                hovers[currentAnswer].gameObject.SetActive(false);
                asnwers[currentAnswer].number.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1f, 1f).SetEase(Ease.Linear);

                currentAnswer++;
                // Example with two slots: the first match moves currentAnswer to 1 and shows
                // hovers[1]; the second moves it to 2, which equals the length, so clicks stay off
                // and LoadLevel runs after 1.25 seconds.
                if (currentAnswer >= asnwers.Length)
                {
                    Invoke("LoadLevel", 1.25f);

                }


                else
                {
                    canClick = true;
                    hovers[currentAnswer].gameObject.SetActive(true);
                }


                return;

            }


            else
            {
                if (!DOTween.IsTweening(target.CurrentChildIndex))
                    target.transform.DOScale(Vector3.one * .6f, .5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetId(target.CurrentChildIndex);

                // A repeat click on the same wrong button stops here, so it costs no further sound
                // or life.
                if (badClick.Contains(target))
                    return;

                if (badSound != null)
                    badSound.Stop();

                badSound = sManager.Play(badFXClip);
                // Child 1 marks a mistake on the current slot's hover; PutQuestion sets it back to
                // child 0.
                hovers[currentAnswer].setCurrentChildIndex(1);
                badClick.Add(target);
                Debug.Log("bad");
                TakeLife();

            }
        }
    }
    private void LoadLevel()
    {
        // Example with toAsk 3: after the third round asked is 3, so die(1) is called instead of
        // fading to a new round.
        if (asked >= toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }

        fadeScreen.FadeInOut(.7f, .5f);
    }
    private void TakeLife()
    {
        if (life.decreaseLifes() <= 0)
        {
            Debug.Log("End Game Bad");
            canClick = false;
            die(0);
        }

    }

    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            PutQuestion();
        }

    }

    private void PutQuestion()
    {
        asked++;
        currentAnswer = 0;
        calc = calcGnerator.GenerateCalc(true);

        firstNumber.setCurrentChildIndex(calc.FirstTerm);
        secondNumber.setNumber(calc.SecondTerm);
        thirdNumber.setCurrentChildIndex(calc.FirstTerm);

        // Init brings questionNumbers in step with the terms shown, so it runs before the candies
        // are counted from them.
        question1.Init();

        // Only the first questionNumbers[0].currentNumber candies stay visible, so candys must
        // hold at least that many entries.
        foreach (var candy in candys)
            candy.gameObject.SetActive(false);

        for (int i = 0; i < questionNumbers[0].currentNumber; i++)
            candys[i].SetActive(true);

        for (int i = 0; i < asnwers.Length; i++)
        {
            asnwers[i].gameObject.SetActive(false);
            // Alpha 0 hides each digit so that a correct click can fade it in.
            asnwers[i].number.CurrentChild.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            hovers[i].setCurrentChildIndex(0);
            hovers[i].gameObject.SetActive(false);
        }



        MakeQuestionVisible(question1);



        // Clicks are enabled only after the round is laid out and the first slot's hover is shown.
        hovers[currentAnswer].gameObject.SetActive(true);
        canClick = true;
    }


    private void MakeQuestionVisible(AppleQuestion question)
    {
        foreach (var sprite in question.GetComponentsInChildren<SpriteRenderer>())
            sprite.DOFade(1f, 1f).SetEase(Ease.Linear);
    }

    #endregion

}
