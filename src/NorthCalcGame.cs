/*
 * Runs a calculation quiz where the player types the answer digit by digit on an on-screen keypad.
 * Start wires the keys, eraser and check button and shows the first calculation; key and eraser
 * clicks fill or clear result slots behind a moving hover marker. A correct check shows stars, and
 * two seconds later OnFinish either calls die(1) or starts a fade during which the next
 * calculation is built. A wrong check costs a life, and die(0) is called when none are left.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using MathUtil;
using System.Text;
using UnityEngine;

public class NorthCalcGame : CustomGameScript
{
    [SerializeField]
    private LifeHUD lifeHud = null;
    [SerializeField]
    private AudioClip goodFXClip = null;
    [SerializeField]
    private AudioClip badFXClip = null;
    [SerializeField]
    private AudioClip clickFXClip = null;

    [SerializeField]
    private SimpleCalcGenerator calGenerator = null;
    [SerializeField]
    private ObjectSequence firstNumber = null, fractionNumerator = null;
    [SerializeField]
    private ObjectSequenceNumberDisplay secondNumber = null, fractionDenominator = null;
    [SerializeField]
    private ObjectSequence[] keys = null, resultNumbers = null;
    [SerializeField]
    private GameObject hover = null, eraser = null, checkButton = null, stars = null;
    [SerializeField]
    private int toAsk = 0;
    [SerializeField, ReadOnly]
    private int asked = 0;

    /// <summary>
    /// Index of the next result slot to fill; it equals resultNumbers.Length when every slot is
    /// full, which hides the hover marker.
    /// </summary>
    private int _result = 0;
    private int _hoverIndex = 0;
    private SimpleCalc _currentCalc = null;

    private SoundManager soundManager = null;
    private SoundClip goodFXSoundClip = null, badFXSoundClip = null, clickFXSoundClip = null;

    /// <summary>
    /// Cleared after a correct answer or a lost game and set again only when a fade finishes, so
    /// clicks during the stars and the fade are ignored.
    /// </summary>
    private bool _canClick = true;

    private FadeScreen _fsScreen;

    // Start is called before the first frame update
    void Start()
    {
        _fsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "fadeScreen");

        _fsScreen.FadeEvent += OnFade;

        calGenerator.Configure();

        InitializeSoundManager();

        InitializeEvents();

        InitializeCalc();

        UpdateHoverPosition();
    }

    private void OnFade(FadeScreen target, FadeState state)
    {
        // The next calculation is built on TO_VISIBLE and clicks come back on INVISIBLE, so input
        // stays off until the fade has run its course.
        if (state == FadeState.TO_VISIBLE)
        {
            InitializeCalc();
        }
        else if (state == FadeState.INVISIBLE)
        {
            _canClick = true;
        }
    }

    private void InitializeSoundManager()
    {
        SoundManager.reset();

        soundManager = SoundManager.getInstance();

        goodFXSoundClip = soundManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = soundManager.addSound(badFXClip, "SFX");
        clickFXSoundClip = soundManager.addSound(clickFXClip, "SFX");
    }

    private void InitializeEvents()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            ObjectSequence key = keys[i];
            // Key i shows child i, so its CurrentChildIndex is the digit it types.
            key.setCurrentChildIndex(i);
            key.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += HandleKeyClick;
        }
        eraser.AddComponent<MouseEventSystem>().MouseEvent += HandleEraserClick;
        checkButton.AddComponent<MouseEventSystem>().MouseEvent += HandleCheckClick;
    }

    private void HandleCheckClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP && _canClick)
        {
            //Pentru verificare
            StringBuilder result = new StringBuilder();

            // Slots are read from the last down to the first, so the first typed digit ends up
            // rightmost: typing 4 then 2 reads as "24". Inactive slots are left out; with none
            // active TryParse fails and only an error is logged.
            for (int i = resultNumbers.Length - 1; i >= 0; i--)
            {
                if (resultNumbers[i].gameObject.activeSelf)
                {
                    result.Append((int)resultNumbers[i].CurrentChildIndex);
                }
            }

            int parsedResult = 0;
            if (int.TryParse(result.ToString(), out parsedResult))
            {

                if (_currentCalc.getResult() == parsedResult)
                {
                    goodFXSoundClip.Play();

                    Debug.Log("Good!");
                    _canClick = false;

                    //Stele
                    stars.SetActive(true);
                    Invoke("OnFinish", 2.0f);

                    return;
                }
                else
                {
                    Debug.Log("Bad!");

                    // A wrong answer that uses up the last life ends the game without playing the
                    // bad sound.
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        _canClick = false;
                        Debug.Log("End game bad!");
                        die(0);
                    }
                    else
                    {
                        badFXSoundClip.Play();
                    }

                    return;
                }
            }
            else
            {
                Debug.LogError("Error parsing result");
            }
        }
    }

    private void OnFinish()
    {
        // asked counts solved calculations; with toAsk 3, the third correct answer calls die(1).
        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("Game done!");
            die(1);
        }
        else
        {
            stars.SetActive(false);

            _fsScreen.FadeInOut(0.7f, 0.5f);
        }
    }

    private void HandleEraserClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP && _canClick)
        {
            clickFXSoundClip.Play();

            // Steps back to the last filled slot and hides it; at slot 0 the clamp keeps the index
            // at 0, so erasing again just hides slot 0 again.
            _hoverIndex--;
            _hoverIndex = Mathf.Clamp(_hoverIndex, 0, resultNumbers.Length - 1);
            resultNumbers[_hoverIndex].gameObject.SetActive(false);
            UpdateHoverPosition();
        }
    }

    private void HandleKeyClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP && _canClick)
        {
            // Once every slot is filled, further digits are ignored.
            if (_hoverIndex >= resultNumbers.Length)
            {
                return;
            }
            clickFXSoundClip.Play();

            _hoverIndex = Mathf.Clamp(_hoverIndex, 0, resultNumbers.Length - 1);
            resultNumbers[_hoverIndex].gameObject.SetActive(true);
            resultNumbers[_hoverIndex].setCurrentChildIndex((int)target.CurrentChildIndex);

            // Moving one past the last slot is allowed here; UpdateHoverPosition then hides the
            // marker.
            _hoverIndex++;
            UpdateHoverPosition();
        }
    }

    private void UpdateHoverPosition()
    {
        if (_hoverIndex >= resultNumbers.Length)
        {
            hover.SetActive(false);
            return;
        }

        _hoverIndex = Mathf.Clamp(_hoverIndex, 0, resultNumbers.Length - 1);

        hover.SetActive(true);

        hover.transform.position = resultNumbers[_hoverIndex].transform.position;
    }

    private void InitializeCalc()
    {
        // Every slot is cleared and the hover returned to slot 0 before generating, so no digits
        // from the previous answer carry over.
        foreach (ObjectSequence seq in resultNumbers)
        {
            seq.gameObject.SetActive(false);
        }
        _hoverIndex = 0;
        UpdateHoverPosition();
        _currentCalc = calGenerator.GenerateCalc(true);
        // The first term is shown by child index and the second as a number, each twice: in the
        // main display and in the fraction pair.
        firstNumber.setCurrentChildIndex(_currentCalc.FirstTerm);
        secondNumber.setNumber(_currentCalc.SecondTerm);
        fractionNumerator.setCurrentChildIndex(_currentCalc.FirstTerm);
        fractionDenominator.setNumber(_currentCalc.SecondTerm);

        Debug.Log(string.Format("Result is: {0}", _currentCalc.getResult()));
    }
}
