/*
 * Runs a round-based egg game in which each round shows a randomly chosen label carrying a number,
 * lays out an even count of eggs across rows, and asks the player to select a matching number of
 * eggs. Start registers the sounds, creates the fade screen and wires egg and check-button clicks,
 * then poses the first question by calling doFadeScreen directly. Later questions come from the
 * fade screen's VISIBLE event, which follows the fade started by LoadLevel. canClick gates all
 * input: it is set after each question is posed and cleared when a check begins. doCheck compares
 * the selected count with eggNumberToClick, then either scores the round or takes a life and may
 * end the game with die(0).
 */
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class EggGameManager : CustomGameScript
{
    public LifeHUD life;

    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    public Transform starSpawnPos;
    public ObjectSequence label;
    public EggGrass[] eggsGrass;
    public EggRow[] eggsRow;
    public GameObject checkButton;
    public ParticleSystem starFX;

    /// <summary>
    /// Eggs currently selected, in click order, and cleared at each question; doCheck relies on
    /// this order when it marks only the first eggNumberToClick entries as good.
    /// </summary>
    [ReadOnly]
    public List<EggGrass> eggsClickList;
    EggLabel labelScript;
    Randomizer randomLabel;
    Randomizer randomEggNumber;
    FadeScreen fadeScreen;

    [ReadOnly]
    public int labelNumber;
    [ReadOnly]
    public int eggNumber;
    [ReadOnly]
    public int eggNumberToClick;
    public int toAsk;
    [ReadOnly]
    public int asked;

    bool canClick;

    SoundManager sManager;
    SoundClip clickFXClip;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    AudibleSound clickSound;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        // Label children are drawn with the SemiRandom rule, so each question shows one of the
        // label sequence's children.
        randomLabel = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(label.children);

        foreach (EggGrass e in eggsGrass)
        {
            // The added EggGrassEvent delivers each egg's mouse events to doEggClick, with the
            // clicked EggGrass as target.
            e.gameObject.AddComponent<EggGrassEvent>().MouseEvent += doEggClick;
        }

        checkButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doCheck;

        // The first question is posed without fading, the same way a finished fade would pose it.
        doFadeScreen(null, FadeState.VISIBLE);
    }

    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            PutQuestion();
            canClick = true;
        }
    }
    private void doCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // An empty selection is ignored without using the turn, and canClick stays true.
                if (eggsClickList.Count == 0)
                {
                    return;
                }
                canClick = false;
                int selectedCount = 0;
                for (int i = 0; i < eggsClickList.Count; i++)
                {
                    // Entries are added on select and removed on deselect, so selectedCount
                    // normally equals the list's Count.
                    eggsClickList[i].SetEggHoverActive(false);
                    if (eggsClickList[i].isSelected)
                    {
                        selectedCount++;
                    }
                }
                // Example: label 3 with 12 eggs gives eggNumberToClick 4, so selecting exactly 4
                // eggs wins the round.
                if (eggNumberToClick == selectedCount)
                {
                    for (int j = 0; j < eggsClickList.Count; j++)
                    {
                        eggsClickList[j].SetEggSequence(true);
                    }
                    Debug.Log("Good");
                    sManager.Play(goodFXClip);
                    Instantiate(starFX, starSpawnPos.transform.position, Quaternion.identity);
                    // LoadLevel runs after 1.5 seconds, which leaves time for the effects;
                    // canClick stays false until the next question.
                    Invoke("LoadLevel", 1.5f);
                }
                else
                {
                    // If too few eggs were picked, every picked egg shows as bad. Otherwise the
                    // first eggNumberToClick eggs in click order show as good and the rest as bad;
                    // for example, needing 4 and picking 6 marks entries 0 to 3 good and 4 to 5
                    // bad.
                    if (eggNumberToClick > eggsClickList.Count)
                    {
                        for (int j = 0; j < eggsClickList.Count; j++)
                        {
                            eggsClickList[j].SetEggSequence(false);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < eggsClickList.Count; j++)
                        {
                            if (j < eggNumberToClick)
                            {
                                eggsClickList[j].SetEggSequence(true);
                            }
                            else
                            {
                                eggsClickList[j].SetEggSequence(false);
                            }
                        }
                    }

                    sManager.Play(badFXClip);

                    Debug.Log("Bad");
                    // If the value returned by decreaseLifes is zero or less, the game ends with
                    // die(0). Otherwise the next round follows after 1.5 seconds.
                    if (life.decreaseLifes() <= 0)
                    {
                        Debug.Log("End Game Bad");
                        canClick = false;
                        die(0);
                        return;
                    }
                    else
                    {
                        Invoke("LoadLevel", 1.5f);
                    }
                }
            }
        }
    }
    private void LoadLevel()
    {
        // asked already includes the current question, so the game ends with die(1) after toAsk
        // rounds. Otherwise the fade's VISIBLE event poses the next question.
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
    private void doEggClick(EggGrass target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // The previous click sound is stopped so that quick clicks do not overlap.
                if (clickSound != null)
                {
                    clickSound.Stop();
                }

                clickSound = sManager.Play(clickFXClip);

                // SetEggHoverOnClick toggles the egg and returns true when it is now selected.
                if (target.SetEggHoverOnClick())
                {
                    eggsClickList.Add(target);
                }
                else
                {
                    if (eggsClickList.Contains(target))
                    {
                        eggsClickList.Remove(target);
                    }
                }
            }
        }
    }

    private void PutQuestion()
    {
        // The count is raised before anything else, so LoadLevel sees a total that includes this
        // question.
        asked++;

        label.setCurrentChildIndex(randomLabel.getRandom());
        eggsClickList.Clear();
        labelScript = label.GetCurrentSavedComponent<EggLabel>();
        labelNumber = labelScript.number;
        randomEggNumber = new Randomizer(labelNumber * 2, eggsGrass.Length);
        // The draw is repeated until eggNumber divides by both labelNumber and 2. For example,
        // with label 3 a draw of 9 is rejected as odd, while 12 is accepted, giving 6 eggs per
        // row.
        do
        {
            eggNumber = randomEggNumber.getRandom();
        } while (eggNumber % labelNumber != 0 || eggNumber % 2 != 0);
        int eggsPerRow = eggNumber / 2;
        // Each row is fully reset, then only its first eggsPerRow eggs are shown.
        foreach (EggRow e in eggsRow)
        {
            e.ResetEggs();
            e.SetEggsActive(true, eggsPerRow);
        }
        // Example: 12 eggs with label 3 means 4 eggs to click.
        eggNumberToClick = eggNumber / labelNumber;
    }
}
