/*
 * Runs a counting quiz in which each round randomizes how many balls every set shows and slides
 * the visible balls into place. It then shows frames one at a time, and the player clicks the
 * number button matching each frame's ball count. Steps chain through delayed Invoke calls:
 * PutQuestion, LoadBallSet, WaitToLoadFrame, then WaitToCanClick. After the last frame LoadLevel
 * either ends the game or fades the screen, and the fade's FADE_IN event starts the next round. A
 * wrong answer costs a life and locks that button until the frame is answered.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System.Collections.Generic;
using UnityEngine;

public class CountBallsGameManager : CustomGameScript
{
    public EduUtils.GameUtil.LifeHUD life;
    public AudioClip goodFX;
    public AudioClip badFX;

    //What to count
    public BallSet[] ballSetsInside;
    public BallSet[] ballSetsOutside;
    public BallSet[] ballSets;
    //Where to put what to count
    public ObjectSequence mainFrame;
    public FrameController[] frames;

    //What can you click?
    public ButtonCountBallsGame[] numberButtons;
    //How many questions
    public int toAsk;
    [ReadOnly]
    public int asked;
    [ReadOnly]
    public int currentFrame;


    /// <summary>
    /// Buttons already answered wrongly on the current frame; they ignore clicks and hover until
    /// CheckLevel clears the list after a correct answer.
    /// </summary>
    private List<ButtonCountBallsGame> badCLickList = new List<ButtonCountBallsGame>();
    private FadeScreen fadeScreen;
    /// <summary>
    /// Input gate, set true only by WaitToCanClick once a frame is shown, and false when the game
    /// is lost or the last frame is answered.
    /// </summary>
    private bool canClick;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        this.goodFXClip = sManager.addSound(goodFX, "SFX");
        this.badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        for (int i = 0; i < numberButtons.Length; i++)
        {
            numberButtons[i].Init();
            numberButtons[i].gameObject.AddComponent<ButtonCountMouseEvent>().MouseEvent += doButtonNumberClick;


        }
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        PutQuestion();
    }


    private void doButtonNumberClick(ButtonCountBallsGame target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (!canClick)
                return;

            if (badCLickList.Contains(target))
                return;

            if (target.buttonNumber == frames[currentFrame].numberAsked)
            {
                frames[currentFrame].End();
                sManager.Play(goodFXClip);
                Debug.Log("Good");
                currentFrame++;

                CheckLevel();
            }
            else
            {
                sManager.Play(badFXClip);
                Debug.Log("Bad");
                badCLickList.Add(target);
                // The game ends with die(0) once the returned life count is zero or below;
                // otherwise the button drops back from its 10% hover size.
                if (life.decreaseLifes() <= 0)
                {
                    canClick = false;
                    Debug.Log("End Game Bad");
                    die(0);
                }
                else
                {
                    target.transform.localScale = Vector3.one;
                }
            }
        }
        if (type == MouseEventType.OVER)
        {
            if (canClick && !badCLickList.Contains(target))
            {
                target.transform.localScale = Vector3.one * 1.1f;
            }
        }
        if (type == MouseEventType.EXIT)
        {
            if (canClick)
            {
                target.transform.localScale = Vector3.one;
            }
        }

    }

    private void CheckLevel()
    {
        badCLickList.Clear();
        // With three frames, currentFrame reaching 3 means every frame is answered, so the round
        // ends instead of loading another frame.
        if (currentFrame > frames.Length - 1)
        {
            canClick = false;
            // Invoke finds methods by name, so renaming LoadLevel, LoadBallSet, WaitToLoadFrame or
            // WaitToCanClick breaks the chain without a compile error.
            Invoke("LoadLevel", 1.5f);
        }
        else
        {
            LoadFrame();
        }
    }



    private void doFadeScreen(FadeScreen target, FadeState state)
    {        
        if (state == FadeState.FADE_IN)
        {
            PutQuestion();
        }
    }


    private void LoadLevel()
    {
        // asked is incremented at the start of each round, so with toAsk 3 the third finished
        // round reaches asked 3 and wins with die(1).
        if (asked >= toAsk)
        {
            // Kończenie gry
            Debug.Log("End Game Good");
            die(1);
            return;
        }
        fadeScreen.FadeInOut(0.7f, 0.5f);
    }

    private void PutQuestion()
    {
        asked++;

        for (int i = 0; i < numberButtons.Length; i++)
        {
            numberButtons[i].transform.localScale = Vector3.one;
            numberButtons[i].numberSequence.transform.localScale = Vector3.one;
        }
        mainFrame.gameObject.SetActive(false);
        PutBallOutside();
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i].ResetFrame();
            // ballSets[i] pairs with frames[i], so ballSets needs at least frames.Length entries;
            // counts must be randomized here before FrameController.Init reads currentBalls.
            ballSets[i].SetBallsNumber();
        }
        currentFrame = 0;
        float waitTime = 0;
        // The first round animates at once; later rounds wait 1.2 s.
        if (asked != 1)
            waitTime = 1.2f;
        Invoke("LoadBallSet", waitTime);
    }

    private void LoadFrame()
    {
        for (int i = 0; i < numberButtons.Length; i++)
        {
            numberButtons[i].numberSequence.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.Linear);

        }
        mainFrame.gameObject.SetActive(true);
        mainFrame.setCurrentChildIndex(currentFrame);
        frames[currentFrame].Init();
    }

    private void LoadBallSet()
    {
        float longestWaitTime = 0f;
        for (int i = 0; i < ballSets.Length; i++)
        {
            for (int j = 0; j < ballSets[i].balls.Length; j++)
            {
                if (ballSets[i].balls[j].gameObject.activeInHierarchy)
                {
                    // Ball j departs at 0.417*j s and arrives at 0.417*(j+1) s, one after another;
                    // on arrival it squashes to 0.7 height and springs back over two 0.2085 s yoyo
                    // loops.
                    ballSets[i].balls[j].transform.DOMove(ballSetsInside[i].balls[j].transform.position, 0.417f).SetEase(Ease.Linear).SetDelay(0.417f * j);
                    ballSets[i].balls[j].transform.DOScaleY(0.7f, 0.2085f).SetDelay(0.417f * (j + 1)).SetLoops(2, LoopType.Yoyo);
                    // Keeps the latest arrival time; with balls 0 to 3 visible the frame loads
                    // after 1.668 s.
                    if (longestWaitTime <= 0.417f * (j + 1))
                    {
                        longestWaitTime = 0.417f * (j + 1);
                    }
                }
            }
        }

        Invoke("WaitToLoadFrame", longestWaitTime);

    }

    private void PutBallOutside()
    {
        for (int i = 0; i < ballSets.Length; i++)
        {
            for (int j = 0; j < ballSets[i].balls.Length; j++)
            {
                // Every ball, hidden or not, is parked outside, so ballSetsOutside[i] and
                // ballSetsInside[i] need at least as many balls as ballSets[i].
                ballSets[i].balls[j].transform.position = ballSetsOutside[i].balls[j].transform.position;
            }
        }

    }

    private void WaitToLoadFrame()
    {
        LoadFrame();
        // Clicks open 0.5 s after the frame appears.
        Invoke("WaitToCanClick", 0.5f);
    }

    private void WaitToCanClick()
    {
        canClick = true;
    }


}
