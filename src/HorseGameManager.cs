/*
 * Runs a digit-entry puzzle around three generated numbers and their sum, which HorseQuestion
 * computes. The player selects an answer slot (a hover) and then a digit button to fill it. The
 * check button scores the slots in pairs against lists rebuilt from asnwers, comparing the last
 * pair in fixed order; a full match ends with die(1), otherwise a life is lost, with die(0) at
 * zero. canClick gates all input.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using System;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine.SceneManagement;
using EduUtils.Common;


public class HorseGameManager : CustomGameScript
{

    public LifeHUD life;
    public AudioClip goodFX;
    public AudioClip badFX;
    public GameObject checkButton;
    public HorseQuestion question;
    /// <summary>
    /// Per-digit displays of the three generated numbers, with index 0 holding the leading digit;
    /// asnwers holds the expected digits read by AddToCorrcetLists.
    /// </summary>
    public AppleNumber[] termen1Raspuns, termen2Raspuns, termen3Raspuns, asnwers;
    public ObjectSequence[] buttons;
    public HorseHover[] hovers;
    [ReadOnly]
    public int currentAnswer;
    private bool canClick = false;

    [ReadOnly]
    public HorseHover tempHover;
    /// <summary>
    /// Slot values at the last failed check, or zeros at question start; comparing the hovers
    /// against them lets a check with nothing changed be skipped.
    /// </summary>
    int[] lastNumbers = new int[0];

    [ReadOnly]
    public List<int> correctNumbersZecimaleList;
    [ReadOnly]
    public List<int> correctNumbersUnitatiList;
    [ReadOnly]
    public List<int> correctAnswerList;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip;
    AudibleSound badSound = null;
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        foreach (ObjectSequence t in buttons)
        {
            t.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doButtonClick;
        }

        foreach (HorseHover h in hovers)
        {
            h.gameObject.AddComponent<HorseHoverEvent>().MouseEvent += doHoverClick;
        }

        checkButton.AddComponent<MouseEventSystem>().MouseEvent += doCheckButtonClick;



        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        PutQuestion();
    }



    void doCheckButtonClick(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.CLICK && canClick)
        {
            int emptySpots = 0;//if you havent put anything
            // Counts slots still equal to the snapshot. If every digit is unchanged the click is
            // ignored, so resubmitting the same wrong answer costs no second life.
            for (int i = 0; i < lastNumbers.Length; i++)
            {
                if (lastNumbers[i] == hovers[i].hoverNumber)
                {
                    emptySpots++;
                }
            }
            if (correctNumbersZecimaleList.Count + correctNumbersUnitatiList.Count + correctAnswerList.Count == emptySpots)
            {
                return;
            }

            // Clears the previous check's bad marks (child 1) before re-marking.
            foreach (HorseHover h in hovers)
            {
                h.sequence.setCurrentChildIndex(0);
            }

            // Slots are read in pairs, the even index checked against correctNumbersZecimaleList
            // and the next against correctNumbersUnitatiList. Every pair but the last may match
            // any remaining expected pair, and a match is removed from both lists. With expected
            // (1,2),(3,4), slots (3,4),(1,2) both pass, but slots (3,4),(3,4) fail on the second
            // pair.
            for (int i = 0; i < hovers.Length; i += 2)
            {
                if (i < hovers.Length - 2)
                {
                    if (correctNumbersZecimaleList.Contains(hovers[i].hoverNumber))
                    {
                        // The pair is looked up where both digits agree (index 0, which fails the
                        // check below, when nowhere), and both lists lose that index.
                        int index = Enumerable.Range(0, correctNumbersZecimaleList.Count).FirstOrDefault(k => correctNumbersZecimaleList[k] == hovers[i].hoverNumber && correctNumbersUnitatiList[k] == hovers[i + 1].hoverNumber);
                        Debug.Log(index);
                        if (hovers[i].hoverNumber == correctNumbersZecimaleList[index] && hovers[i + 1].hoverNumber == correctNumbersUnitatiList[index])
                        {
                            correctNumbersZecimaleList.RemoveAt(index);
                            correctNumbersUnitatiList.RemoveAt(index);
                        }
                        else
                        {
                            hovers[i].SetHoverBad();
                            hovers[i + 1].SetHoverBad();
                        }
                    }
                    else
                    {
                        hovers[i].SetHoverBad();
                        hovers[i + 1].SetHoverBad();
                    }
                }
                else
                {
                    Debug.Log(correctAnswerList.IndexOf(hovers[i].hoverNumber));
                    // The final pair must equal correctAnswerList in order; the Remove calls then
                    // take out both values, emptying the list, even when both digits are the same.
                    if (hovers[i].hoverNumber == correctAnswerList[0] && hovers[i + 1].hoverNumber == correctAnswerList[1])
                    {
                        correctAnswerList.Remove(hovers[i].hoverNumber);
                        correctAnswerList.Remove(hovers[i + 1].hoverNumber);
                    }
                    else
                    {
                        hovers[i].SetHoverBad();
                        hovers[i + 1].SetHoverBad();
                    }
                }

            }

            if (correctNumbersZecimaleList.Count == 0 && correctAnswerList.Count == 0 && correctNumbersUnitatiList.Count == 0)
            {
                canClick = false;
                sManager.Play(goodFXClip);
                Debug.Log("End Game Good");
               
                die(1);
            }
            else
            {
                if (life.decreaseLifes() <= 0)
                {
                    canClick = false;
                    Debug.Log("End Game Bad");
                
                    die(0);
                    
                }
                else
                {
                    // Restores the entries consumed during this check, so the next check starts
                    // from the full expected set.
                    AddToCorrcetLists();
                    if (badSound != null)
                        badSound.Stop();
                    badSound = sManager.Play(badFXClip);
                    // Snapshot of the submitted slots. The loop indexes lastNumbers by hover, so
                    // hovers and the expected digit count must have the same length.
                    int answerDigitCount = correctNumbersZecimaleList.Count + correctNumbersUnitatiList.Count + correctAnswerList.Count;
                    Array.Resize(ref lastNumbers, answerDigitCount);
                    for (int i = 0; i < hovers.Length; i++)
                    {
                        lastNumbers[i] = hovers[i].hoverNumber;
                    }

                }
            }

        }
    }

    void doHoverClick(HorseHover target, MouseEventType type)
    {
        // Clicking the selected slot again deselects it; clicking another slot moves the blinking
        // highlight to it.
        if (type == MouseEventType.CLICK && canClick)
        {
            if (tempHover == target)
            {
                tempHover.DoFadeHover(false);
                tempHover = null;
                return;
            }

            if (tempHover != null)
                tempHover.DoFadeHover(false);

            tempHover = target;
            tempHover.DoFadeHover(true);
        }

    }

    void doButtonClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (tempHover != null)
            {
                // The button's current child index is the digit written into the selected slot,
                // which is then deselected; with no slot selected, the click does nothing.
                tempHover.SetNumber((int)target.CurrentChildIndex);
                tempHover = null;

            }
        }
        if (type == MouseEventType.ENTER && canClick)
        {
            target.transform.parent.localScale = Vector3.one * 1.3f;
        }
        if (type == MouseEventType.EXIT && canClick)
        {
            target.transform.parent.localScale = Vector3.one;
        }
    }


    void PutQuestion()
    {
        foreach (AppleNumber t in termen1Raspuns)
        {
            t.PutNumber(t.minNumber, t.maxNumber);
        }

        for (int i = 0; i < termen2Raspuns.Length; i++)
        {
            if (i == 0)
            {
                // The first digit of the second number is drawn with the first number's leading
                // digit minus one as its upper bound, keeping it below that digit.
                termen2Raspuns[i].PutNumber(termen2Raspuns[i].minNumber, (termen1Raspuns[0].currentNumber - 1));
            }
            else
            {
                // Other digits are redrawn until they differ from the first number's digit in the
                // same position.
                do
                {
                    termen2Raspuns[i].PutNumber(termen2Raspuns[i].minNumber, termen2Raspuns[i].maxNumber);
                } while (termen2Raspuns[i].currentNumber == termen1Raspuns[i].currentNumber);
            }
        }


        for (int i = 0; i < termen3Raspuns.Length; i++)
        {
            if (i == 0)
            {
                // The bound for the third number's first digit is 9 minus (sum + 1), capped at the
                // second number's first digit minus one. For example, first digits 5 and 2 give 9
                // - 8 = 1, and the cap of 2 - 1 = 1 leaves 1.
                int nr = termen1Raspuns[i].currentNumber + termen2Raspuns[i].currentNumber;
                nr = 9 - (nr + 1);
                if (nr > termen2Raspuns[0].currentNumber - 1)
                {
                    nr = termen2Raspuns[0].currentNumber - 1;
                }

                termen3Raspuns[i].PutNumber(termen3Raspuns[i].minNumber, nr);
            }
            else
            {
                // Other positions use 19 minus the two digits, capped at 9: digits 7 and 8 give 4,
                // while 3 and 4 give 12, capped to 9. The draw repeats until the result differs
                // from both digits above it.
                int nr = termen1Raspuns[i].currentNumber + termen2Raspuns[i].currentNumber;
                nr = 19 - nr;
                if (nr >= 9)
                {
                    nr = 9;
                }
                do
                {
                    termen3Raspuns[i].PutNumber(termen3Raspuns[i].minNumber, nr);
                } while (termen3Raspuns[i].currentNumber == termen2Raspuns[i].currentNumber || termen3Raspuns[i].currentNumber == termen1Raspuns[i].currentNumber);
            }
        }



        question.Init();
        question.InitFigura();

        correctNumbersZecimaleList = new List<int>();
        correctNumbersUnitatiList = new List<int>();
        correctAnswerList = new List<int>();
        AddToCorrcetLists();

        int answerDigitCount = correctNumbersZecimaleList.Count + correctNumbersUnitatiList.Count + correctAnswerList.Count;

        // A zeroed snapshot means a check made while every slot still holds 0 is ignored.
        Array.Resize(ref lastNumbers, answerDigitCount);
        for (int i = 0; i < lastNumbers.Length; i++)
        {
            lastNumbers[i] = 0;
        }

        canClick = true;
    }

    /// <summary>
    /// Rebuilds the expected lists from asnwers. Even indices before the last two go to
    /// correctNumbersZecimaleList, odd ones to correctNumbersUnitatiList, and the final two to
    /// correctAnswerList; with eight entries that is 0,2,4 / 1,3,5 / 6,7.
    /// </summary>
    void AddToCorrcetLists()
    {
        correctNumbersZecimaleList.Clear();
        correctNumbersUnitatiList.Clear();
        correctAnswerList.Clear();

        for (int i = 0; i < asnwers.Length - 2; i += 2)
        {
            correctNumbersZecimaleList.Add(asnwers[i].currentNumber);
        }

        for (int i = 1; i < asnwers.Length - 2; i += 2)
        {
            correctNumbersUnitatiList.Add(asnwers[i].currentNumber);
        }

        for (int i = asnwers.Length - 2; i < asnwers.Length; i++)
        {
            correctAnswerList.Add(asnwers[i].currentNumber);
        }
    }

}
