/*
 * Runs a round-based matching game in which a form with a random side count slides in, and an OVER
 * event on the box with the same side count scores while any other box costs a life. Start
 * registers the sounds and builds one randomizer for form types plus one per type for its
 * variants. It then initializes the boxes, hooks their mouse events and poses the first question.
 * PutQuestion picks the form, restores the boxes and tweens the form in, and input turns on only
 * when that tween completes. A correct box starts MoveForm, which animates the form onto the box
 * and then calls PutQuestion again until asked exceeds toAsk.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class FormSideGameManager : CustomGameScript {
    public LifeHUD life;
    public AudioClip goodFX, badFX;
    public FormSideBox[] boxes;
    public Transform formInitialPos, formOutPos;
    public FormSideBox form;
    public ObjectSequence[] formSideTypes;
    public ParticleSystem starFX;
    public float boxYposOffset;
    /// <summary>
    /// asked counts the questions posed so far, including the current one.
    /// </summary>
    public int toAsk; [ReadOnly]
    public int asked;
    private Randomizer formRandom;
    /// <summary>
    /// canClick gates every box reaction, and canMoveBox gates only the hover lift; WaitToCanClick
    /// is the only place that sets both again.
    /// </summary>
    private bool canClick, canMoveBox;
    private readonly List<Randomizer> formSideRandomizer = new();

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;

    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        formRandom = new Randomizer(form.sideNumberSequence.children);
        // Index i pairs form child i with formSideTypes[i], so formSideTypes needs at least as
        // many entries as the form sequence has children.
        for (int i = 0; i < form.sideNumberSequence.children.Length; i++) {
            formSideRandomizer.Add(new Randomizer(formSideTypes[i].children));
        }
        foreach(FormSideBox box in boxes) {
            box.Init();
            box.gameObject.AddComponent<FormSideBoxEvent>().MouseEvent += doBoxClick;
        }
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        PutQuestion();
    }
    private void doBoxClick(FormSideBox target, MouseEventType type) {
        if(type == MouseEventType.OVER && canClick) {
            // A wrong box stays marked bad until the next question, so repeated OVER events on it
            // cost no further lives.
            if (target.bad) { return; }
            if(target.sideNumber == form.sideNumber) {
                canMoveBox = false;
                target.transform.position = new Vector3(target.transform.position.x, boxYposOffset);
                
                canClick = false;
                sManager.Play(goodFXClip);
                Debug.Log("Good");
                
                Instantiate(starFX, target.transform.position, Quaternion.identity);
                StartCoroutine(MoveForm(target.transform));
            } else {
                sManager.Play(badFXClip);
                target.transform.DOScale(Vector3.one * 0.7f, 0.5f).SetEase(Ease.Linear);
                target.transform.position = new Vector3(target.transform.position.x, boxYposOffset);
                target.bad = true;
                Debug.Log("Bad");
                
                // When the life count returned is zero or less, input stops and die(0) ends the
                // game.
                if (life.decreaseLifes() <= 0) {
                    Debug.Log("End Game Bad");
                    canClick = false;
                    die(0); // Bad ending
                }
            }
        }
        // ENTER lifts a box by 0.7, and EXIT drops it back to boxYposOffset.
        if (type == MouseEventType.ENTER && canClick && canMoveBox && !target.bad) {
            target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y + 0.7f);
        }
        // Lifts a box that OVER finds at rest, such as one the pointer was already inside while
        // input was off and whose ENTER was therefore ignored.
        if (type == MouseEventType.OVER && canClick && canMoveBox && !target.bad && target.transform.position.y == boxYposOffset) {
            target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y + 0.7f);
        }
        if (type == MouseEventType.EXIT && canClick && canMoveBox && !target.bad) {
            target.transform.position = new Vector3(target.transform.position.x, boxYposOffset);
        }
    }

    private IEnumerator MoveForm(Transform target) {
        // The scale runs for 2 seconds while the X and Y moves take one second each, so the shrink
        // ends as the form lands.
        form.transform.DOScale(Vector3.one * 0.4f, 2).SetEase(Ease.Linear);
        form.transform.DOMoveX(target.transform.position.x, 1).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1);
        form.transform.DOMoveY(target.transform.position.y, 1).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1);
        PutQuestion();
    }
    private void PutQuestion() {
        // asked is incremented before the check: with toAsk 3, calls 1 to 3 pose questions and the
        // fourth ends the game with die(1).
        asked++;
        if(asked > toAsk) {
            Debug.Log("End Game Good");
            die(1);
            return;
        }
        form.transform.localScale = Vector3.one;
        form.transform.position = formOutPos.transform.position;
        // Reset
        if (!formRandom.randomRule.hasNumbersLeft()) {
            formRandom.randomRule.Reset();
        }
        int randomIndex = formRandom.getRandom();
        form.sideNumberSequence.setCurrentChildIndex(randomIndex);
        formSideTypes[randomIndex].setCurrentChildIndex(formSideRandomizer[randomIndex].getRandom());
        form.Init();

        float delay = 0;
        // From the second question on, wrong boxes are scaled back and unmarked, and the form
        // waits 0.7 seconds so that the 0.5-second restore finishes first.
        if(asked != 1) {
            delay = 0.7f;
            for(int i = 0; i < boxes.Length; i++) {
                boxes[i].transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear);
                boxes[i].bad = false;
            }
        }

        // Input stays off during the one-second slide; OnComplete enables it.
        form.transform.DOMove(formInitialPos.transform.position, 1).SetEase(Ease.Linear).SetDelay(delay).OnComplete(WaitToCanClick);
    }

    private void WaitToCanClick() {
        canClick = true;
        canMoveBox = true;
    }
}
