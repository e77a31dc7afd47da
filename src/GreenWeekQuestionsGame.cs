/*
 * Runs a true/false quiz: each round shows a randomly chosen sentence and waits for a click on the
 * true or false button. A right answer plays a sound and shows stars; two seconds later it either
 * ends the game as a win or starts a fade. While the screen is covered, the next sentence is
 * picked, and clicks come back once it clears. A wrong answer greys out the clicked button, plays
 * a hit sound and costs a life, ending the game as a loss when no lives are left.
 */
using System.Collections;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using UnityEngine.Serialization;

public class GreenWeekQuestionsGame : CustomGameScript
{
    [SerializeField] private GameObject stars;
    [SerializeField] private LifeHUD lifeHud;

    //------------ SOUNDS ------------
    [SerializeField] private AudioClip hitFx;
    [SerializeField] private AudioClip goodFx;

    private Randomizer sentenceRandom;

    [SerializeField] private ObjectSequence sentences;
    [SerializeField] private GameObject trueButton;
    [SerializeField] private GameObject falseButton;

    /// <summary>
    /// Counts sentences shown, including the current one, since DoAsk raises it; with toAsk 3 the
    /// game ends after the third correct answer.
    /// </summary>
    [ReadOnly, SerializeField] private int asked;
    [SerializeField] private int toAsk;
    private FadeScreen fsScreen;
    /// <summary>
    /// Blocks further clicks from a correct answer until the fade has finished.
    /// </summary>
    private bool canClick = true;

    //------------ SoundManager ------------

    private SoundManager sManager;

    //------------ SOUNDS ------------

    private SoundClip hitFXClip;
    private SoundClip goodFXClip;

    private Material defaultMaterial;
    // Start is called before the first frame update

    private void Start()
    {
        trueButton.AddComponent<MouseEventSystem>().MouseEvent += OnTrue;
        falseButton.AddComponent<MouseEventSystem>().MouseEvent += OnFalse;
        sentenceRandom = new Randomizer(sentences.children, false);

        // The fade screen starts invisible; OnFade reacts when it turns visible and again when it
        // turns invisible.
        fsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground99");
        fsScreen.FadeEvent += OnFade;
        // The true button's material is saved here and later put back on both buttons by
        // ResetMaterial.
        defaultMaterial = trueButton.GetComponent<SpriteRenderer>().material;
        InitializeSoundManager();
        DoAsk();
    }

    private void OnFade(FadeScreen target, FadeState state)
    {
        switch (state)
        {
            case FadeState.VISIBLE:
            {
                stars.SetActive(false);
                DoAsk();
                break;
            }
            case FadeState.INVISIBLE:
            {
                canClick = true;
                break;
            }
        }
    }

    private void InitializeSoundManager()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();


        hitFXClip = sManager.addSound(hitFx, "SFX");
        goodFXClip = sManager.addSound(goodFx, "SFX");
    }


    private void OnFalse(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MouseClick || !canClick)
        {
            return;
        }

        // Correctness depends on whether the current child's string form contains the letter "F";
        // OnTrue checks for "A" the same way.
        var isCorrect = sentences.CurrentChild.ToString().Contains("F");
        Debug.Log(isCorrect ? "Good!" : "Bad!");
        HandleAnswer(isCorrect, target);
    }

    private void OnTrue(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MouseClick || !canClick)
        {
            return;
        }

        var isCorrect = sentences.CurrentChild.ToString().Contains("A");
        Debug.Log(isCorrect ? "Good!" : "Bad!");
        HandleAnswer(isCorrect, target);
    }

    private void HandleAnswer(bool isCorrect, GameObject target)
    {
        // A greyed-out button was already answered wrong this round, so clicking it again does
        // nothing.
        if (target.GetComponent<EDUGrayscale>())
        {
            return;
        }


        // A wrong answer leaves clicking enabled so the other button can still be tried.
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
            // The grayscale component marks the button as used until ResetButtons removes it on
            // the next question.
            target.AddComponent<EDUGrayscale>();
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die(0);
            }
        }
    }


    private IEnumerator OnTrueCoroutine()
    {
        yield return new WaitForSeconds(2f);

        if (asked >= toAsk)
        {
            Debug.Log("END GAME!");
            die(1);
            yield break;
        }

        // Covering the screen triggers OnFade with VISIBLE, which loads the next question before
        // the screen uncovers.
        fsScreen.FadeInOut(0.7f, 0.5f);
    }

    private void DoAsk()
    {
        ResetButtons();
        var index = sentenceRandom.getRandom(false);
        sentences.setCurrentChildIndex(index);
        asked++;
    }

    private void ResetButtons()
    {
        if (trueButton.GetComponent<EDUGrayscale>())
        {
            Destroy(trueButton.GetComponent<EDUGrayscale>());
        }

        if (falseButton.GetComponent<EDUGrayscale>())
        {
            Destroy(falseButton.GetComponent<EDUGrayscale>());
        }

        ResetMaterial(trueButton);
        ResetMaterial(falseButton);
    }

    private void ResetMaterial(GameObject target)
    {
        if (target.TryGetComponent(out SpriteRenderer renderer))
        {
            renderer.material = defaultMaterial;
        }
    }
}
