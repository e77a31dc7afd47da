/*
 * Runs the forms math rounds. PutQuestion builds a chain of four questions from one random number,
 * colours the form sets, reveals one of them and resets every answer box. Number buttons and the
 * eraser act on currentPair, the box last selected through its OnSelect event. Each solve spawns a
 * star effect. When the last running effect ends and every box is solved, the round counter
 * advances, and then the game either ends well or the fade screen brings in the next question.
 * Each wrong entry costs a life, and losing the last one ends the game.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class FormsMathGameManager : CustomGameScript
{
    public EduUtils.GameUtil.LifeHUD life;
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public FormsMathForm[] allForm;
    public ObjectSequence[] numberButtons;
    public FormsMathQuestion question1;
    public FormsMathQuestion question2;
    public FormsMathQuestion question3;
    public FormsMathQuestion question4;
    public GameObject eraser;

    [SerializeField]
    private ParticleSystemCleaner starsFX;
    [SerializeField]
    private ClickableBoxPair[] clickableBoxPairs;

    [SerializeField]
    private int toAsk;
    [SerializeField, ReadOnly]
    private int asked;
    public int minValue;
    public int maxValue;

    public FormsMathForm[] formsSet1;
    public FormsMathForm[] formsSet2;
    public FormsMathForm[] formsSet3;
    public FormsMathForm[] formsSet4;
    public FormsMathForm startForm;
    private EduUtils.GameUtil.Randomizer randomFormColor;
    List<int> formsColorList = new List<int>();

    [SerializeField]
    private bool canClick;
    public FormsMathFormNumberHover tempHover;
    public FormsMathForm tempForm;

    List<ObjectSequence> badClick = new List<ObjectSequence>();

    public FormsMathForm[] formsToComplete;


    SoundManager sManager = null;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private AudibleSound badSound;
    private AudibleSound clickSound;

    private FadeScreen fadeScreen;

    [SerializeField, ReadOnly]
    private ClickableBoxPair currentPair;
    /// <summary>
    /// Count of star effects still playing. EffectDone checks for a finished round only when it
    /// drops to zero, so the next round waits for every effect.
    /// </summary>
    int activeParticleSystems = 0;
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "fadeScreen");
        fadeScreen.FadeEvent += OnFade;

        randomFormColor = new EduUtils.GameUtil.Randomizer(startForm.formSequence.children);

        for (int i = 0; i < numberButtons.Length; i++)
        {
            // Button i shows digit i, so the clicked button's CurrentChildIndex is the digit
            // passed to the selected box.
            numberButtons[i].setCurrentChildIndex(i);
            numberButtons[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doNumberButtonClick;
        }

        eraser.gameObject.AddComponent<MouseEventSystem>().MouseEvent += (target, type) =>
        {
            if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN)
            {
                if (canClick)
                {
                    clickFXClip.Play();
                    // The eraser clears only the selected box; with none selected it just plays
                    // the click.
                    if (currentPair)
                    {
                        currentPair.ResetNumber();
                    }
                }
            }
        };

        foreach (var boxPair in clickableBoxPairs)
        {
            boxPair.OnSelect += (ClickableBoxPair pair) =>
            {
                clickFXClip.Play();
                currentPair = pair;
            };

            boxPair.OnDeselect += () =>
            {
                clickFXClip.Play();
                currentPair = null;
            };

            boxPair.OnSolve += (Transform pair) =>
            {
                goodFXClip.Play();
                // A solved box takes no more digits, so the selection is dropped.
                currentPair = null;
                var fx = Instantiate(starsFX, pair.position, Quaternion.identity);
                activeParticleSystems += 1;
                fx.ParticleSystemDone += EffectDone;
            };

            boxPair.OnBad += () =>
            {
                Debug.Log(badFXClip.Play());
                TakeLife();
            };
        }

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        PutQuestion();
    }

    private void OnFade(FadeScreen target, FadeState state)
    {
        if (state == FadeState.OPAQUE)
        {
            // On the opaque frame the boxes are cleared first. PutQuestion then runs Initialize on
            // each box, which hides the hover markers that ResetNumber just showed.
            foreach (var pair in clickableBoxPairs)
            {
                pair.ResetNumber();
            }
            currentPair = null;
            PutQuestion();
        }

        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }
    }

    private void EffectDone(ParticleSystemEvent target)
    {
        activeParticleSystems -= 1;
        if (activeParticleSystems <= 0)
        {
            Debug.Log("Check if all are solved");
            // One input can solve several boxes through their linked pairs, each with its own
            // effect. So a round counts as done only when no effect is running and no box is
            // unsolved.
            foreach (var pair in clickableBoxPairs)
            {
                if (!pair.IsSolved)
                {
                    return;
                }
            }
            asked += 1;
            // When asked reaches toAsk the game ends with die(1). Otherwise FadeInOut starts, and
            // its opaque state makes OnFade load the next question.
            if (asked >= toAsk)
            {
                Debug.Log("End Game Good");
                die(1);
            }
            else
            {
                fadeScreen.FadeInOut(0.7f, 0.5f);
            }
        }
    }

    private void TakeLife()
    {
        // decreaseLifes returns the lives left, and at zero or below the game ends with die(0).
        if (life.decreaseLifes() <= 0)
        {
            Debug.Log("Game Over Bad");
            die(0);
        }
    }

    void doNumberButtonClick(ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN)
        {
            if (canClick)
            {
                clickFXClip.Play();
                // DOKill stops a pulse still running from an earlier click. The button then grows
                // to 1.1 over 0.15 s and shrinks back to 1 after a 0.15 s delay.
                target.transform.DOKill();
                target.transform.DOScale(1.1f, 0.15f).SetEase(DG.Tweening.Ease.Linear);
                target.transform.DOScale(1, 0.15f).SetEase(DG.Tweening.Ease.Linear).SetDelay(0.15f);

                if (currentPair)
                {
                    currentPair.SetNumber((int)target.CurrentChildIndex);
                }
            }
        }
    }

    void PutQuestion()
    {
        int knowNumber = new EduUtils.GameUtil.Randomizer(minValue, maxValue).getRandom();
        // For a known number k, question1 asks k*k and question2 asks k*k - k. question3 asks (k*k
        // - k) / k, which is k - 1 with no remainder, and question4 takes k - 1. For k = 4 the
        // values are 16, 12 and 3.
        int unknowNumber = question1.InitQuestion1(knowNumber);
        int unknowNumber2 = question2.InitQuestion2(knowNumber, unknowNumber);
        int unknowNumber3 = question3.InitQuestion3(knowNumber, unknowNumber2);
        Debug.Log("First Number: " + knowNumber.ToString() + " Second Number: " + unknowNumber.ToString() + " Third Number: " + unknowNumber2.ToString() + " Fourth Number: " + unknowNumber3.ToString());

        question4.InitQuestion4(unknowNumber3);

        // startForm shows its own asked number, and any set that contains it is revealed and
        // locked as a clue.
        startForm.currentNumber = startForm.askedNumber;
        CheckFormInSet(startForm);

        // Four picks from the start form's colour children, one per form set, so all forms in a
        // set share a colour.
        formsColorList = new List<int>();
        randomFormColor = new EduUtils.GameUtil.Randomizer(startForm.formSequence.children);
        for (int i = 0; i < 4; i++)
        {
            formsColorList.Add(randomFormColor.getRandom());
        }
        SetFormsSetColor(formsSet1, formsColorList[0]);
        SetFormsSetColor(formsSet2, formsColorList[1]);
        SetFormsSetColor(formsSet3, formsColorList[2]);
        SetFormsSetColor(formsSet4, formsColorList[3]);

        foreach (var pair in clickableBoxPairs)
        {
            pair.Initialize();
        }

        canClick = true;
    }

    private void CheckFormInSet(FormsMathForm form)
    {
        // Every set is scanned, so a form listed in several sets reveals each of them.
        for (int i = 0; i < formsSet1.Length; i++)
        {
            if (form == formsSet1[i])
            {
                RevealFormsSet(formsSet1, form);
            }
        }
        for (int i = 0; i < formsSet2.Length; i++)
        {
            if (form == formsSet2[i])
            {
                RevealFormsSet(formsSet2, form);
            }
        }
        for (int i = 0; i < formsSet3.Length; i++)
        {
            if (form == formsSet3[i])
            {
                RevealFormsSet(formsSet3, form);
            }
        }
        for (int i = 0; i < formsSet4.Length; i++)
        {
            if (form == formsSet4[i])
            {
                RevealFormsSet(formsSet4, form);
            }
        }
    }

    private void RevealFormsSet(FormsMathForm[] formsSet, FormsMathForm form)
    {
        // The whole set takes the given form's currentNumber, becomes non-editable and shows that
        // number.
        int currentNumber = form.currentNumber;

        for (int i = 0; i < formsSet.Length; i++)
        {
            formsSet[i].canBeEdit = false;
            formsSet[i].SetNumberForm(currentNumber);
            formsSet[i].numberScript.SetNumberActive(true);
        }
    }

    private void SetFormsSetColor(FormsMathForm[] formsSet, int colorIndex)
    {
        for (int i = 0; i < formsSet.Length; i++)
        {
            formsSet[i].formSequence.setCurrentChildIndex(colorIndex);
        }
    }
}
