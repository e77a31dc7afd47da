/*
 * Runs a two-step arithmetic exercise about a distance split into equal parts. Each question picks
 * a denominator y from 2 to 9 and a distance from 10 to 99 divisible by y minus 1. It then draws
 * the segment and loads the first template with the division distance:(y-1)=part. A correct answer
 * switches to the second template with part*y=total, given both factor orders, and a correct
 * second answer shows stars and calls Finish two seconds later. Finish either ends the game after
 * toAsk questions or fades the screen, and the fade's ON_CHANGE state asks the next question while
 * INVISIBLE re-enables input.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.CompilerServices;
using EduUtils.GameUtil;
using EduUtils.Events;
using System.Text;
using EduUtils.Visual;
using EduUtils.Sound;
using FadeScreen = EduUtils.Visual.FadeScreen;

public class GraphicRepresentationCalcGame : CustomGameScript {

    [SerializeField]
    private LifeHUD life;

    [SerializeField]
    private AudioClip goodFX, badFX, clickFX;

    [SerializeField]
    private SegmentDrawHelper segementDrawHelper;

    [SerializeField]
    private GameObject stars;

    [SerializeField]
    private ObjectSequence[] keyboardNumbers;

    [SerializeField]
    private ObjectSequence fractionNumeratorNumber, fractionDenominatorNumber;
    [SerializeField]
    private ObjectSequenceNumberDisplay remainingDistanceNumber;

    [SerializeField]
    private CalcTemplate[] _calcTemplates;
    private CalcTemplate _currentCalcTemplate;

    [SerializeField]
    [ReadOnly]
    private string _firstCalcString, _secondCalcString, _altCalcString;

    [SerializeField]
    private int toAsk;
    [SerializeField]
    [ReadOnly]
    int asked;

    private FadeScreen.FadeScreen _fsScreen;

    private SoundManager _sManager;
    private SoundClip _goodFXClip, _badFXClip, _clickFXClip;

    /// <summary>
    /// Cleared only when the game is won and set again each time a fade ends; wrong answers leave
    /// it on.
    /// </summary>
    private bool _canClick = true;

    private void Start() {
        _fsScreen = FadeScreen.FadeScreen.CreateFadeScreen(FadeScreen.FadeState.INVISIBLE, "fadeScreen");
        _fsScreen.FadeEvent += OnFade;

        foreach(ObjectSequence n in keyboardNumbers) {
            n.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += DoNumberClick;
        }

        InitializeSoundManager();
        DoAsk();

    }

    private void OnFade(FadeScreen.FadeScreen target, FadeScreen.FadeState state) {
        if (state == FadeScreen.FadeState.ON_CHANGE) {
            DoAsk();
        } else if (state == FadeScreen.FadeState.INVISIBLE) {
            _canClick = true;
        }
    }

    private void InitializeSoundManager() {
        SoundManager.reset();
        _sManager = SoundManager.getInstance();
        _goodFXClip = _sManager.addSound(goodFX, "SFX");
        _badFXClip = _sManager.addSound(badFX, "SFX");
        _clickFXClip = _sManager.addSound(clickFX, "SFX");
    }

    private void DoNumberClick(ObjectSequence target, MouseEventType type) {
        if(type == MouseEventType.OVER && _canClick) {
            _clickFXClip.Play();
            // The key's current child index is passed to the active template as the pressed key's
            // value.
            _currentCalcTemplate.OnKeyClick((int)target.CurrentChildIndex);
        }
    }

    private void DoAsk() {
        // The numerator always shows child index 1.
        fractionNumeratorNumber.setCurrentChildIndex(1);
        // With integer arguments, Random.Range excludes the maximum, so y is 2 to 9 and y-1 is
        // never zero.
        int y = Random.Range(2, 10);
        fractionDenominatorNumber.setCurrentChildIndex(y); // Get a random denominator
        foreach(CalcTemplate c in _calcTemplates) {
            c.OnReset();
        }

        // Example: y 4 gives y-1 of 3, and a distance of 45 yields a part of 15 and a total of 60,
        // so the strings read 45:3=15, 15*4=60 and 4*15=60.
        int remainingDistance = GetValidRemaingingDistance(y);
        remainingDistanceNumber.setNumber(remainingDistance);

        (int bluePieceX, int bluePieceSegmentNumber) = CalculateLengths(remainingDistance, y);

        segementDrawHelper.Draw(y, remainingDistance);

        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("{0}:{1}={2}", remainingDistance, y-1, bluePieceSegmentNumber);
        _firstCalcString = builder.ToString();
        _secondCalcString = string.Format("{0}*{1}={2}", bluePieceSegmentNumber, y, bluePieceX);
        _altCalcString = string.Format("{0}*{1}={2}", y, bluePieceSegmentNumber, bluePieceX);

        _currentCalcTemplate = _calcTemplates[0];
        _currentCalcTemplate.Init(_firstCalcString, string.Empty);
        // Unsubscribing before subscribing keeps a single OnCheck handler on template 0 across
        // rounds.
        _currentCalcTemplate.OnCheck -= OnCheck;
        _currentCalcTemplate.OnCheck += OnCheck;
    }

    /// <summary>
    /// Raised by the first template: success moves on to template 1, and failure costs a life while
    /// the same template stays active for another try.
    /// </summary>
    private void OnCheck(bool correct) {
        if (correct) {
            _goodFXClip.Play();
            _currentCalcTemplate = _calcTemplates[1];
            _currentCalcTemplate.Init(_secondCalcString, _altCalcString);
            // Removing first keeps OnFinish subscribed once however many rounds reuse this
            // template.
            _currentCalcTemplate.OnCheck -= OnFinish;
            _currentCalcTemplate.OnCheck += OnFinish;
        } else {
            TakeLife();
        }
    }

    private void OnFinish(bool correct) {
        // Ignores checks once the game has been won.
        if (!_canClick) { return; }
        if (correct) {
            _goodFXClip.Play();
            stars.SetActive(true);
            Invoke(nameof(Finish), 2f);
        } else {
            TakeLife();
        }
    }

    private void TakeLife() {
        _badFXClip.Play();
        if (life.decreaseLifes() <= 0) {
            Debug.Log("End Game Bad");
            die(0);
        }
    }

    private void Finish() {
        asked++;
        // asked counts finished questions, so with toAsk 3 the third correct finish ends the game.
        if (asked >= toAsk) {
            _canClick = false;
            Debug.Log("End Game Good");
            die(1);
        } else {
            stars.SetActive(false);
            // The fade's ON_CHANGE event calls DoAsk to build the next question.
            _fsScreen.FadeInOut(0.7f, 0.5f);
        }
    }
    private int GetValidRemaingingDistance(int y) {
        // Rerolls 10 to 99 until the result is divisible by y-1; every y-1 from 1 to 8 has
        // multiples in that range, so the loop ends.
        y--; int remainingDistance = 0;
        do {
            remainingDistance = Random.Range(10, 100);
        } while (remainingDistance % y != 0);
        return remainingDistance;
    }

    private (int, int) CalculateLengths(int remainingDistance, int y) {
        // The division is exact because the distance is a multiple of y-1; for example 45 and y 4
        // give a part of 15 and a total of 60.
        int segmentLength = remainingDistance / (y - 1);
        int x = segmentLength * y;
        return (x, segmentLength);
    }
}
