/*
 * Runs a round-based fraction comparison. Each question picks a sign and a form, fills a locked
 * reference form and resets a same-index form that the player fills by clicking its parts. doCheck
 * compares the two numerators by the sign: a match plays confetti, and a miss costs a life. Unless
 * the last life is gone, LoadLevel runs a second later and either ends with die(1) after toAsk
 * questions or fades, and the VISIBLE fade event asks the next question. canClick blocks input
 * between a check and the next question.
 */
using DG.Tweening;
using DraroTro.Utils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;

public class FormCompareFractionGameManager : CustomGameScript
{

    public LifeHUD life;

    public AudioClip clickFX;

    public AudioClip goodFX;

    public AudioClip badFX;

    public ObjectSequence[] allForm;

    public ObjectSequence completedForm;

    public ObjectSequence toCompleteForm;

    public ObjectSequence semn;

    public GameObject checkButton;

    public ParticleSystem confetiFX;

    private FormCompareFractionForm completedFormScript;
    private FormCompareFractionForm toCompleteFormScript;

    private Randomizer randomForm;
    private Randomizer randomSemn;

    private FadeScreen fadeScreen;

    [ReadOnly]
    public int numaratorCompletedForm;
    [ReadOnly]
    public int numaratorToCompleteForm;

    /// <summary>
    /// Chosen from the semn children; doCheck reads 0 as reference numerator greater than the
    /// player's, 1 as smaller and 2 as equal.
    /// </summary>
    private int semnIndex;

    private bool canClick;

    [ReadOnly]
    public int asked;
    public int toAsk;

    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private AudibleSound clickSound;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        foreach(var seq in allForm)
        {
            seq.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doFormClick;
        }
        checkButton.AddComponent<MouseEventSystem>().MouseEvent += doCheck;

        randomForm = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(completedForm.children);
        randomSemn = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(semn.children);

        // Calling the handler directly asks the first question without a fade.
        doFadeScreen(null, FadeState.VISIBLE);
        
    }

    void doFadeScreen(FadeScreen target, FadeState state) {
        if(state == FadeState.VISIBLE)
        {      
            PutQuestion();
            canClick = true;
        }
    }

    void doCheck(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK) return;
        if (!canClick) return;
        // A check with nothing filled in is ignored, and canClick stays true.
        if (numaratorToCompleteForm == 0) return;

        bool toDie = false;
        // Input stays off until the next VISIBLE fade, which blocks repeated checks.
        canClick = false;

        if (semnIndex == 0)
        {
            if (numaratorCompletedForm > numaratorToCompleteForm && numaratorToCompleteForm != 0)
            {
                Debug.Log(numaratorToCompleteForm);
                //si bun
                GoodClick();
            }
            else {
                toDie = BadClick();
            }
        }

        if (semnIndex == 1)
        {
            if (numaratorCompletedForm < numaratorToCompleteForm)
            {
                //si bun
                GoodClick();
            }
            else {

               toDie = BadClick();
            }
        }

        if (semnIndex == 2)
        {
            if (numaratorCompletedForm == numaratorToCompleteForm)
            {
                //si bun
                GoodClick();
            }
            else {

                toDie = BadClick();
            }
        }

        // die(0) has already been called, so no next question is scheduled.
        if (toDie)
        {
            return;
        }

        Invoke("LoadLevel", 1.0f);

    }

    void GoodClick()
    {
        sManager.Play(goodFXClip);
        Debug.Log("Good");
        
        Instantiate(confetiFX, Vector3.zero, Quaternion.identity);
    }

    bool BadClick()
    {
        sManager.Play(badFXClip); 
        Debug.Log("Bad");

        return TakeLife();
    }


    void LoadLevel() {

        // asked is raised when a question is put; with toAsk 5, the check after the fifth question
        // ends the game.
        if (asked >= toAsk)
        {

            Debug.Log("End Game Good");
            die(1);
            return;
        }

        fadeScreen.FadeInOut();
    }


    bool TakeLife()
    {

        bool toDie = false;
        if (life.decreaseLifes() <= 0)
        {
            Debug.Log("End Game Bad");
            die(0);
            toDie = true;
        }
        return toDie;

    }

    void doFormClick(ObjectSequence target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK || !canClick) return;

        // Stopping the previous click sound keeps rapid clicks from overlapping.
        if (clickSound != null)
        {
            clickSound.Stop();
        }
        clickSound = sManager.Play(clickFXClip);

        // Toggles the clicked part between children 0 and 1, after which the form recounts its
        // numerator.
        target.setCurrentChildIndex(target.CurrentChildIndex == 0 ? 1 : 0);

        numaratorToCompleteForm = toCompleteFormScript.SetNumaratorOnClick();

    }

    void PutQuestion()
    {        
        asked += 1;        
        numaratorToCompleteForm = 0; 
        
        semnIndex = randomSemn.getRandom();

        int formIndex = randomForm.getRandom();
        semn.setCurrentChildIndex(semnIndex);
        completedForm.setCurrentChildIndex(formIndex);
        completedFormScript = completedForm.GetCurrentSavedComponent<FormCompareFractionForm>();
        completedFormScript.ResetForm(true);
        completedFormScript.SetNumitor();


        // The sign index is passed so the reference numerator is chosen for that comparison, and
        // the returned value is kept for doCheck.
        numaratorCompletedForm = completedFormScript.SetNumaratorLockForm(semnIndex);

        // The same formIndex gives both forms the same shape.
        toCompleteForm.setCurrentChildIndex(formIndex);
        toCompleteFormScript = toCompleteForm.GetCurrentSavedComponent<FormCompareFractionForm>();
        toCompleteFormScript.ResetForm(false);
        toCompleteFormScript.SetNumitor();

    }
}
