/*
 * Runs a matching quiz: each round shows one child of elements, puts the same child index on one
 * random answer button and fills the other buttons with different indices. A click is correct when
 * the clicked button's child index equals the shown one. Stars and a sound then play, and after 2
 * s the game either ends with die(1) or fades, hiding the stars and asking again at VISIBLE and
 * re-enabling clicks at INVISIBLE. A wrong click adds EDUGrayscale to the button and costs a life.
 */
using UnityEngine;
using System.Collections;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Common;

public class ShapeElementTypeGame : CustomGameScript
{
    [SerializeField] GameObject stars;
    [SerializeField] LifeHUD lifeHud;
    [SerializeField] AudioClip hitFx;
    [SerializeField] AudioClip goodFx;

    [SerializeField] ObjectSequence elements;
    [SerializeField] ObjectSequence[] answerButtons;

    [ReadOnly]
    [SerializeField] int asked;
    [SerializeField]
    [Range(1, 6)]
    int toAsk;

    Randomizer goodAnswerRandom;
    Randomizer elementRandom;
    FadeScreen fsScreen;
    SoundManager sManager;

    SoundClip hitFXClip;
    SoundClip goodFXClip;

    /// <summary>
    /// The first answer button's material at Start, put back on every button when a round resets.
    /// </summary>
    Material defaultMaterial;

    private bool canClick = true;

    void Start()
    {
        goodAnswerRandom = new Randomizer(answerButtons, false);
        elementRandom = new Randomizer(elements.children, false);

        foreach (var button in answerButtons)
        {
            button.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnAnswerButtonClick;
        }

        defaultMaterial = answerButtons[0].GetComponent<SpriteRenderer>().material;

        //Prepare and init FadeScreen
        fsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground99");
        fsScreen.FadeEvent += OnFade;

        InitializeSoundManager();
        DoAsk();
    }

    void OnFade(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            stars.SetActive(false);
            DoAsk();
        }
        else if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }
    }

    void InitializeSoundManager()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        hitFXClip = sManager.addSound(hitFx, "SFX");
        goodFXClip = sManager.addSound(goodFx, "SFX");
    }

    void OnAnswerButtonClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            int indexOfTarget = (int)elements.CurrentChildIndex;
            int indexOfClicked = (int)target.CurrentChildIndex;

            HandleAnswer(indexOfTarget == indexOfClicked, target.gameObject);
        }
    }

    void HandleAnswer(bool isCorrect, GameObject target)
    {
        // EDUGrayscale doubles as the marker of a button already answered wrong, so clicks on such
        // a button are ignored.
        if (target.GetComponent<EDUGrayscale>())
        {
            return;
        }

        // Clicks stay open after a wrong answer and close on a correct one until the next fade
        // finishes.
        canClick = !isCorrect;

        if (isCorrect)
        {
            canClick = false;

            goodFXClip.Play();
            stars.SetActive(true);

            StartCoroutine(OnTrueCoroutine());
        }
        else
        {
            hitFXClip.Play();
            target.AddComponent<EDUGrayscale>();

            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die(0);
            }
        }
    }

    IEnumerator OnTrueCoroutine()
    {
        yield return new WaitForSeconds(2.0f);

        if (asked >= toAsk)
        {
            Debug.Log("END GAME!");
            die(1);
            yield break;
        }

        fsScreen.FadeInOut(0.7f, 0.5f);
    }

    void DoAsk()
    {
        ResetButtons();
        
        // Picks which button holds the correct element. The same index is used on elements and on
        // every answer button, so their children must line up in the same order.
        int indexOfGood = goodAnswerRandom.getRandom(true);
        int elementIndex = elementRandom.getRandom(false);
        
        elements.setCurrentChildIndex(elementIndex);
        answerButtons[indexOfGood].setCurrentChildIndex(elementIndex);

        // Built each round from the first button's children with the shown element blocked, so the
        // wrong buttons get other elements.
        Randomizer wrongElementRandom = new Randomizer(answerButtons[0].children, false);
        wrongElementRandom.randomRule.addBlock(elementIndex);

        for (int i = 0; i < answerButtons.Length; i++)
        {
            var button = answerButtons[i];
            if (i != indexOfGood)
            {
                int wrongElementIndex = wrongElementRandom.getRandom(false);

                button.setCurrentChildIndex(wrongElementIndex);
            }
        }

        asked++;

        Debug.Log(string.Format("Asking for: {0}", elements.CurrentChild));
    }

    /// <summary>
    /// Removes the grayscale marker and restores the default material, re-enabling every button for
    /// the new round.
    /// </summary>
    void ResetButtons()
    {
        foreach (var answerButton in answerButtons)
        {
            if (answerButton.GetComponent<EDUGrayscale>())
            {
                Destroy(answerButton.GetComponent<EDUGrayscale>());
            }

            ResetMaterial(answerButton.gameObject);
        }
    }

    void ResetMaterial(GameObject target)
    {
        if (target.TryGetComponent(out SpriteRenderer spriteRenderer))
        {
            spriteRenderer.material = defaultMaterial;
        }
    }
}
