/*
 * Runs a quiz in which the player presses number buttons to fill the answer digits one after
 * another. Each correct press reveals the digit and advances the hover past answers flagged skip;
 * when none remain, LoadLevel calls die(1) once enough questions are done or fades the screen, and
 * PutQuestion runs on the fade's TO_VISIBLE state. Each wrong button costs one life per digit, and
 * die(0) is called when lives reach zero.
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



public class OrangeGameManager : CustomGameScript {
    public LifeHUD life;
    public AudioClip goodFX, badFX;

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
    /// Wrongly pressed buttons for the current digit; a correct press clears it so they can cost a
    /// life again later.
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
                // Using the digit as tween id stops a button that is still pulsing from getting a
                // second scale tween.
                if (!DOTween.IsTweening(target.CurrentChildIndex))
                    target.transform.DOScale(Vector3.one * 1.4f, 0.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetId(target.CurrentChildIndex);
                sManager.Play(goodFXClip);
                Debug.Log("good");
                asnwers[currentAnswer].gameObject.SetActive(true);
                hovers[currentAnswer].gameObject.SetActive(false);
                asnwers[currentAnswer].number.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);



                // Skipped answers are passed over. With four answers and answers 2 and 3 skipped,
                // a correct answer 1 moves currentAnswer to 2, then 3, where 3 + 1 reaches the
                // length and the question ends.
                if (currentAnswer < asnwers.Length - 1)
                {
                    while (asnwers[currentAnswer + 1].skip)
                    {
                        currentAnswer++;
                        if (currentAnswer + 1 >= asnwers.Length)
                        {
                            canClick = false;
                            Invoke("LoadLevel", 1.5f);
                            return;
                        }
                    }
                }
                    currentAnswer ++;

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
                // Stopping the previous bad sound prevents overlapping plays on rapid wrong
                // presses.
                if (badSound != null)
                    badSound.Stop();
                badSound = sManager.Play(badFXClip);
                if (!DOTween.IsTweening(target.CurrentChildIndex))
                    target.transform.DOScale(Vector3.one * 0.6f, 0.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetId(target.CurrentChildIndex);
                // The current hover shows its second child until PutQuestion resets all hovers to
                // child 0.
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
            Debug.Log("End Game Bad");
            canClick = false;
            
            die(0);
        }
    }

    void LoadLevel ()
    {
        // asked is incremented in PutQuestion, so with toAsk 2 the second solved question calls
        // die(1).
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
        // Answers are hidden and their skip flags cleared before new numbers are put.
        for (i = 0; i < asnwers.Length; i++){
            asnwers[i].gameObject.SetActive(false);
            asnwers[i].skip = false;
        }
        currentAnswer = 0;
        for (i = 0; i < questionNumbers.Length; i ++){
            questionNumbers[i].PutNumber(questionNumbers[i].minNumber, questionNumbers[i].maxNumber);
        }
        question1.Init();
        // Zeroing the alphas first makes the one-second fade always start from transparent.
        MakeQuestionInvizible(question1);
        MakeQuestionVisible(question1);

        for(i = 0; i < hovers.Length; i++)
        {
            hovers[i].gameObject.SetActive(false);
            hovers[i].setCurrentChildIndex(0);
        }
        hovers[currentAnswer].gameObject.SetActive(true);
        // Clicks are enabled while the question is still fading in.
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
            // The whole color is replaced, so any tint becomes white at zero alpha.
            sr.color = new Color(1, 1, 1, 0);
        }
    }
}
