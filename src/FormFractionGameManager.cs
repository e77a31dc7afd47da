/*
 * Runs a fraction-reading game: each round shows a random shape with some pieces filled, and the
 * player enters the numerator and then the denominator into two slots with digit buttons. Start
 * wires the sounds, fade screen, check, eraser and digit buttons, then poses the first question
 * directly. _hoverIndex tracks the slot being filled, and the hover marker follows it. A correct
 * check plays effects, and after 1.5 seconds LoadLevel ends the game or fades to the next
 * question. A wrong check takes a life.
 */
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.EventSystems;

public class FormFractionGameManager : CustomGameScript
{
    public LifeHUD life;

    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    public ObjectSequence[] numbers;
    public ObjectSequence[] numberButtons;
    public ObjectSequence form;
    public GameObject checkButton;
    public ParticleSystem confetiFX;
    public GameObject eraser;
    public GameObject hover;

    FormFractionForm formScript;
    Randomizer randomForm;
    FadeScreen fadeScreen;

    [ReadOnly]
    public int asked;
    public int toAsk;
    [ReadOnly]
    public int numaratorAskedForm;
    [ReadOnly]
    public int numitorAskedForm;

    bool canClick;

    SoundManager sManager;
    SoundClip clickFXClip;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    AudibleSound clickSound;

    /// <summary>
    /// Set back to 0 by PutQuestion at each question.
    /// </summary>
    int _hoverIndex;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        checkButton.AddComponent<MouseEventSystem>().MouseEvent += doCheck;

        for (int i = 0; i < numberButtons.Length; i++)
        {
            // Each digit button's clicks and ENTER and EXIT events arrive in doNumberButtonClick,
            // with the button's ObjectSequence as target.
            numberButtons[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doNumberButtonClick;
        }

        // Chooses which shape child is shown each round.
        randomForm = new Randomizer(form.children);

        eraser.AddComponent<MouseEventSystem>().MouseEvent += Erase;

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        doFadeScreen(null, FadeState.VISIBLE);
    }

    void Erase(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // Moves back one slot and clears it: from 2 it clears the denominator, from 1 the
                // numerator, and at 0 the clamp keeps 0 and clears the numerator again.
                _hoverIndex--;
                _hoverIndex = Mathf.Clamp(_hoverIndex, 0, 1);
                numbers[_hoverIndex].setCurrentChildIndex(0);
                numbers[_hoverIndex].gameObject.SetActive(false);
                UpdateHoverPosition();
            }
        }
    }
    void UpdateHoverPosition()
    {
        hover.SetActive(true);
        // Only called with index 0 or 1, because Erase clamps to 1 and the digit handler calls
        // this only below 2.
        hover.transform.position = numbers[_hoverIndex].transform.position;
    }


    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            PutQuestion();
            canClick = true;
        }
    }
    /// <summary>
    /// Writes the clicked digit into the current slot, then moves on. Slot 0 is the numerator and
    /// slot 1 the denominator. Index 2 means both slots are filled and the hover is hidden, and
    /// further clicks change nothing.
    /// </summary>
    private void doNumberButtonClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick && _hoverIndex < 2)
            {
                if (clickSound != null)
                {
                    clickSound.Stop();
                }

                clickSound = sManager.Play(clickFXClip);

                numbers[_hoverIndex].gameObject.SetActive(true);
                // The digit written is the button's current child index, so a button's child index
                // must equal the digit it shows.
                numbers[_hoverIndex].setCurrentChildIndex((int)target.CurrentChildIndex);
                _hoverIndex++;
                _hoverIndex = Mathf.Clamp(_hoverIndex, 0, 2);

                if (_hoverIndex > 1)
                {
                    hover.SetActive(false);
                }
                else
                {
                    UpdateHoverPosition();
                }
            }
        }
        if (type == MouseEventType.ENTER)
        {
            if (canClick)
            {
                // The button's parent grows by 1.3 on enter and returns to normal size on exit,
                // and only while input is allowed.
                target.transform.parent.localScale = Vector3.one * 1.3f;
            }
        }
        if (type == MouseEventType.EXIT)
        {
            if (canClick)
            {
                target.transform.parent.localScale = Vector3.one;
            }
        }
    }
    private void doCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // Unfilled slots stay at child 0, and the numerator is always at least 1, so an
                // empty answer never matches. For example, a 5-piece shape with 2 filled needs 2
                // and then 5.
                if (numaratorAskedForm == numbers[0].CurrentChildIndex && numitorAskedForm == numbers[1].CurrentChildIndex)
                {
                    Debug.Log("Good");
                    // Only a correct answer closes input. After a wrong one the player can erase
                    // and check again on the same question.
                    canClick = false;
                    Instantiate(confetiFX, Vector3.zero, Quaternion.identity);
                    sManager.Play(goodFXClip);
                    Invoke("LoadLevel", 1.5f);
                }
                else
                {
                    sManager.Play(badFXClip);
                    Debug.Log("Bad");
                    if (life.decreaseLifes() <= 0)
                    {
                        Debug.Log("End Game Bad");
                        die(0);
                    }
                }
            }
        }
    }

    private void LoadLevel()
    {
        // asked includes the current question, so die(1) follows the toAsk-th correct answer.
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


    private void PutQuestion()
    {
        asked++;

        // An exhausted rule is reset, with block 0 added, before getRandom draws.
        if(randomForm.randomRule.hasNumbersLeft() == false)
        {
            randomForm.randomRule.Reset();
            randomForm.randomRule.addBlock(0);
        }

        int formIndex;
        // Both answer slots are cleared and hidden for the new question.
        foreach (ObjectSequence e in numbers)
        {
            e.setCurrentChildIndex(0);
            e.gameObject.SetActive(false);
        }

        formIndex = randomForm.getRandom();
        form.setCurrentChildIndex(formIndex);
        formScript = form.GetCurrentSavedComponent<FormFractionForm>();
        // The form is reset first because SetNumaratorForm fills the first pieces without clearing
        // any.
        formScript.ResetForm();
        numaratorAskedForm = formScript.SetNumaratorForm();
        // The denominator is always the chosen shape's piece count.
        numitorAskedForm = formScript.SetNumitorForm();

        // Input starts again at the numerator slot, with the hover shown on it.
        _hoverIndex = 0;
        UpdateHoverPosition();
    }
}
