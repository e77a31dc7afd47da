/*
 * Runs a matching round in which the player picks one chair and one button and scores when both
 * show the same number. Start registers sounds, the fade screen and a ChairButtonEvent on every
 * controller, then calls PutQuestion, which activates a random question type. doChairButtonClick
 * keeps at most one pending chair and one pending button and calls Check as soon as both are set.
 * Two correct pairs end the round; LoadLevel then ends the game or fades, and doFadeScreen starts
 * the next round on VISIBLE.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChairCalculationGameManager : CustomGameScript
{
    #region field
    #region serialized
    public LifeHUD life;
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public Transform starSpawnPos;
    public ParticleSystem starsFX;
    public ChairButtonController[] buttons;
    public ObjectSequence questionType;
    [ReadOnly] public ChairButtonController tempChair;
    [ReadOnly] public ChairButtonController tempTasta;
    #endregion
    #region private
    private int goodAnswer;
    [ReadOnly] public int asked;
    public int toAsk;
    private bool canClick;
    /// <summary>
    /// Chairs already matched this round; clicks on them are ignored until PutQuestion clears the
    /// list.
    /// </summary>
    private List<ChairButtonController> goodChairClick = new List<ChairButtonController>();

    private FadeScreen fadeScreen;

    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip,
                    badFXClip;
    private AudibleSound clickSound = null;
    #endregion

    #endregion

    #region model
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        foreach (ChairButtonController button in buttons)
            button.gameObject.AddComponent<ChairButtonEvent>().MouseEvent += doChairButtonClick;

        PutQuestion();
    }
    #endregion

    #region method

    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            PutQuestion();
        }

    }

    private void doChairButtonClick(ChairButtonController target, MouseEventType type)
    {

        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            if (goodChairClick.Contains(target))
                return;

            // Check runs the moment both picks exist, so at most one is pending here; clicking it
            // again cancels the pick and shrinks it back.
            if (target == tempChair || target == tempTasta)
            {
                if (clickSound != null)
                    clickSound.Stop();

                clickSound = sManager.Play(clickFXClip);
                target.Hover(false);

                tempChair = null;
                tempTasta = null;
                return;
            }

            target.Hover(true);
            // A new chair or button replaces the previous pick of the same kind and shrinks it, so
            // each slot holds the latest choice.
            if (target.chair)
            {
                if (tempChair != null)
                    tempChair.Hover(false);
                tempChair = target;
            }

            if (target.button)
            {
                if (tempTasta != null)
                    tempTasta.Hover(false);
                tempTasta = target;
            }

            if (tempChair != null && tempTasta != null)
            {
                Check();
                return;
            }


            if (clickSound != null)
                clickSound.Stop();

            clickSound = sManager.Play(clickFXClip);


        }
    }

    private void Check()
    {
        canClick = false;

        tempChair.Hover(false);
        tempTasta.Hover(false);

        // The pair matches when both number sequences show the same child index.
        if (tempChair.number.CurrentChildIndex == tempTasta.number.CurrentChildIndex)
        {
            sManager.Play(goodFXClip);

            Debug.Log("Good");

            tempChair.number.gameObject.SetActive(true);
            // Only the chair is recorded, so buttons stay clickable for later pairs.
            goodChairClick.Add(tempChair);
            goodAnswer++;

        }

        else
        {
            sManager.Play(badFXClip);
            Debug.Log("Bad");
            // On this path clicks stay disabled, since canClick was cleared at the top and is not
            // restored.
            if (life.decreaseLifes() <= 0)
            {
                Debug.Log("End Game Bad");
                die(0);
                return;
            }
        }

        tempChair = null;
        tempTasta = null;

        // Two correct pairs complete the round; until then clicks are re-enabled for the next
        // pair.
        if (goodAnswer >= 2)
        {
            Instantiate(starsFX, starSpawnPos.transform.position, Quaternion.identity);
            Invoke("LoadLevel", 2f);
        }

        else
            canClick = true;


    }

    private void LoadLevel()
    {
        if (asked >= toAsk)
        {
            Debug.Log("End game good");
            die(1);
            return;
        }

        fadeScreen.FadeInOut(.7f, .5f);
    }

    private void PutQuestion()
    {
        asked++;
        goodAnswer = 0;
        goodChairClick.Clear();

        questionType.setRandomCurrentChildIndex();
        // The randomly chosen child must carry a ChairQuestionType, which sets up this round's
        // terms and chairs.
        questionType.CurrentChild.GetComponent<ChairQuestionType>().Question();

        canClick = true;

    }
    #endregion


}
