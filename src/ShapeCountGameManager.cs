/*
 * Runs a shape-counting quiz: each round shows one child of shapeSequence and sets the number
 * buttons, one of them holding its ShapeCountShape.shapeCount. A correct click plays the explosion
 * and sound and fades the other buttons. After 1.5 s, LoadLevel either ends with die(1) once toAsk
 * rounds were asked, or fades the screen, whose VISIBLE event runs PutQuestion. A wrong click
 * fades that button, adds it to badTarget and costs a life, ending with die(0) at zero.
 */
using System;
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Common;
using System.Collections.Generic;


public class ShapeCountGameManager : CustomGameScript
{

    public LifeHUD life;

    public AudioClip goodFX;
    public AudioClip badFX;

    public FormCompareFractionNumber[] numberButtons;

    public ObjectSequence shapeSequence;

    public ParticleSystem explosionFX;

    private FadeScreen fadeScreen;


    private Randomizer easyShapeRandom;
    private Randomizer shapeRandom;
    private Randomizer randomNumber = null;

    private ShapeCountShape shapeScript;

    private List<FormCompareFractionNumber> badTarget;

    /// <summary>
    /// A single pulsing scale tween is shared by all buttons. It loops forever, so every path that
    /// ends a hover kills it and resets the scale to one.
    /// </summary>
    private Tween hoverTween = null;
    public int toAsk;

    [ReadOnly]
    public int asked = 0;

    /// <summary>
    /// Shape indices used for the first two rounds.
    /// </summary>
    public int[] formeUsoareIndex;

    private bool canClick;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip;


    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        //Init FadeScreen
        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        //Init Buttons
        foreach (FormCompareFractionNumber button in numberButtons)
        {
            button.gameObject.AddComponent<ShapeCountNumberEvent>().MouseEvent += doNumberButtonClick;
        }

        //Init Shape
        easyShapeRandom = new Randomizer(formeUsoareIndex, false);
        shapeRandom = new Randomizer(shapeSequence.children, false);

        //Init capture mouse
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        //Start the game!
        PutQuestion();
    }

    void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            // The next question is built while the fade screen fully covers the scene.
            PutQuestion();
        }

    }

    void doNumberButtonClick(FormCompareFractionNumber target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // A button already answered wrong stays inert for the rest of the round.
            if (badTarget.Contains(target))
            {
                return;
            }

            if (target.number == shapeScript.shapeCount)
            {
                //Cica he's good
                canClick = false;

                if (hoverTween != null)
                {
                    hoverTween.Kill(false);
                }
                hoverTween = null;
                target.transform.localScale = Vector3.one;

                Instantiate(explosionFX, target.transform.position, Quaternion.identity);

                foreach (FormCompareFractionNumber button in numberButtons)
                {
                    if (button != target)
                    {
                        button.DoFadeBadButton(0.0f);
                    }
                }

                sManager.Play(goodFXClip);
                Debug.Log("Good");
                // Invoke looks the method up by name, so renaming LoadLevel must be matched in
                // this string.
                Invoke("LoadLevel", 1.5f);

            }

            else
            {
                badTarget.Add(target);
                sManager.Play(badFXClip);
                if (hoverTween != null)
                {
                    hoverTween.Kill(false);
                }
                hoverTween = null;
                target.transform.localScale = Vector3.one;
                target.DoFadeBadButton(0.6f);


                Debug.Log("Bad");

                if (life.decreaseLifes() <= 0)
                {
                    Debug.Log("End Game Bad");
                    canClick = false;
                    die(0);
                    return;
                }
            }

        }

        // Pulsing starts only when no tween is running, which keeps the shared tween single.
        if (type == MouseEventType.OVER && canClick && !badTarget.Contains(target) && hoverTween == null)
        {
            hoverTween = target.transform.DOScale(1.3f, 0.75f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }

        if (type == MouseEventType.EXIT && canClick)
        {
            if (hoverTween != null)
            {
                hoverTween.Kill(false);
            }

            hoverTween = null;
            target.transform.localScale = Vector3.one;
        }


    }

    void LoadLevel()
    {
        if (asked >= toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }

        fadeScreen.FadeInOut(0.7f, 0.5f);
    }



    void PutQuestion()
    {

        asked++;

        badTarget = new List<FormCompareFractionNumber>();

        // Rounds 1 and 2 draw from the easy indices, and each index used there is blocked in
        // shapeRandom so that later rounds do not repeat it.
        int shapeIndex = asked <= 2 ? formeUsoareIndex[easyShapeRandom.getRandom()] : shapeRandom.getRandom();

        if (asked <= 2)
        {
            shapeRandom.randomRule.addBlock(shapeIndex);
        }

        shapeSequence.setCurrentChildIndex(shapeIndex);

        shapeScript = shapeSequence.GetCurrentSavedComponent<ShapeCountShape>();

        // Distractors come from a randomizer bounded by 1 and twice the count, with the count
        // blocked; for shapeCount 5, the bounds are 1 and 10 and 5 is blocked.
        randomNumber = new Randomizer(1, shapeScript.shapeCount * 2, false);

        //exclude the right answer from each time from the randomizer
        randomNumber.randomRule.addBlock(shapeScript.shapeCount);

        int[] numbers = new int[]
        {
        shapeScript.shapeCount,
        randomNumber.getRandom(),
        randomNumber.getRandom(),
        randomNumber.getRandom(),
        };

        // After shuffling, the loop indexes these four values by button, so numberButtons may hold
        // at most four buttons. number is the value the click handler compares with shapeCount.
        ArrayUtils.randomize(ref numbers);

        for (int i = 0; i < numberButtons.Length; i++)
        {
            numberButtons[i].ResetButton();
            numberButtons[i].SetNumber(numbers[i]);
            numberButtons[i].number = (numbers[i]);
        }

        canClick = true;
    }


}
