/*
 * Runs a quiz where the player fills the answer digits in order by pressing number buttons. A
 * correct press reveals that digit and moves the hover to the next answer not flagged skip; after
 * the last one, LoadLevel either calls die(1) or fades the screen, and the fade's TO_VISIBLE state
 * puts the next question. A wrong press costs a life, at most once per button per digit, and
 * die(0) is called when lives run out.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;



public class NorthPoleGameManager : CustomGameScript {
    public LifeHUD life;
    public AudioClip goodFX, badFX;

    public Transform liniuta;

    public AppleNumber[] questionNumbers;
    public AppleQuestion question1;

    public AppleNumber[] asnwers;
    public   ObjectSequence[] buttons;

    public ObjectSequence[] hovers;

    [ReadOnly]
    public int currentAnswer;
    bool canClick = false;
    private FadeScreen fadeScreen;
    [ReadOnly]
    public int asked;
    public int toAsk;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip;
    AudibleSound badSound;


    /// <summary>
    /// Buttons already pressed wrongly for the current digit; cleared on a correct press so each
    /// may cost a life again on the next digit.
    /// </summary>
    List<ObjectSequence> badClick = new List<ObjectSequence>();
    void Start () {

        SoundManager.reset();

        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        foreach (ObjectSequence os in buttons){
            os.gameObject.AddComponent<SequenceMouseEvent> ().MouseEvent += doButtonClick;
        }

        PutQuestion();
    }

    private void doFadeScreen (FadeScreen target, FadeState state)
    {
        if (state == FadeState.TO_VISIBLE)
        {
            PutQuestion();
        }
    }

    void doButtonClick (ObjectSequence target, MouseEventType type){
        if (type == MouseEventType.MOUSE_UP && canClick){
            if(asnwers[currentAnswer].number.CurrentChildIndex == target.CurrentChildIndex)
            {
                badClick.Clear();
                // The tween id is the button's digit, so a button already pulsing is not given a
                // second overlapping scale tween.
                if (!DOTween.IsTweening(target.CurrentChildIndex))
                    target.transform.DOScale(Vector3.one * 1.4f, 0.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetId(target.CurrentChildIndex);
                sManager.Play(goodFXClip);
                Debug.Log("good");
                asnwers[currentAnswer].gameObject.SetActive(true);
                hovers[currentAnswer].gameObject.SetActive(false);
                asnwers[currentAnswer].number.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);
                
                // Answers flagged skip are stepped over. With three answers, a correct first digit
                // and answer 1 skipped, currentAnswer moves to 1 and the increment below lands on
                // 2; if answer 2 is skipped too, the question ends inside the loop.
                if (currentAnswer < asnwers.Length - 1)
                {
                    while (asnwers[currentAnswer + 1].skip) {
                        currentAnswer ++;
                        if (currentAnswer + 1 >= asnwers.Length)
                        {
                            canClick = false;
                            
                            Invoke("LoadLevel", 1.5f);
                            
                            return ;
                        }
                    }
                }
                currentAnswer++;
                if (currentAnswer >= asnwers.Length)
                {
                    canClick = false;
                    
                    Invoke("LoadLevel", 1.5f);
                    return;
                }
                hovers[currentAnswer].gameObject.SetActive(true);

            }
            else
            {
                if (badClick.Contains(target))
                {
                    return;
                }
                badClick.Add(target);
                // Stopping the previous bad sound keeps rapid wrong presses from stacking it.
                if (badSound != null)
                    badSound.Stop();
                badSound = sManager.Play(badFXClip);
                if (!DOTween.IsTweening(target.CurrentChildIndex))
                    target.transform.DOScale(Vector3.one * 0.6f, 0.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetId(target.CurrentChildIndex);
                // Switches the current hover to its second child; PutQuestion sets every hover
                // back to child 0.
                hovers[currentAnswer].setCurrentChildIndex(1);
                Debug.Log("bad");
                TakeLife();
            }
        }
    }

    private void TakeLife()
    {
        if (life.decreaseLifes() <= 0)
        {
            Debug.Log("End Game bad");
            canClick = false;
            
            die(0);
        }
    }

    void LoadLevel ()
    {
        // asked is counted when a question is put, so with toAsk 3 the game ends after the third
        // question is solved.
        if (asked >= toAsk)
        {
            Debug.Log("End Game Good");
            
            die(1);
        } else
        {            
            fadeScreen.FadeInOut(0.7f, 0.5f);
        }
    }

    void PutQuestion(){
        asked++;
        int i;
        // Every answer is hidden and its skip flag cleared before the numbers and question are
        // rebuilt.
        for (i = 0; i < asnwers.Length; i++){
            asnwers[i].gameObject.SetActive(false);
            asnwers[i].skip = false;
        }
        currentAnswer = 0;
        for (i = 0; i < questionNumbers.Length; i ++){
            questionNumbers[i].PutNumber(questionNumbers[i].minNumber, questionNumbers[i].maxNumber);
        }
        question1.Init();
        // Alphas are zeroed first so the one-second fade always runs from transparent to opaque.
        MakeQuestionInvizible(question1);
        MakeQuestionVisible(question1);

        for(i = 0; i < hovers.Length; i++)
        {
            hovers[i].setCurrentChildIndex(0);
            hovers[i].gameObject.SetActive(false);
        }
        hovers[currentAnswer].gameObject.SetActive(true);
        // liniuta is scaled to 1.35 when no answer is flagged skip, otherwise kept at 1.
        bool allDigitsUsed = true;
        for(i = 0; i < asnwers.Length; i ++)
        {
            if (asnwers[i].skip)
                allDigitsUsed = false;
        }
        if (allDigitsUsed)
        {
            liniuta.transform.localScale = Vector3.one * 1.35f;
        }
        else
        {
            liniuta.transform.localScale = Vector3.one * 1.0f;
        }
        // Clicks are enabled right away, while the question is still fading in.
        canClick = true;
    }

    void MakeQuestionVisible(AppleQuestion question)
    {
        foreach (SpriteRenderer sr in question.GetComponentsInChildren<SpriteRenderer>())
        {
            sr.DOFade(1, 1).SetEase(Ease.Linear);
        }
    }

    void MakeQuestionInvizible(AppleQuestion question)
    {
        foreach (SpriteRenderer sr in question.GetComponentsInChildren<SpriteRenderer>())
        {
            // Replaces the whole color, so any tint becomes white at zero alpha.
            sr.color = new Color(1, 1, 1, 0);
        }
    }
}
