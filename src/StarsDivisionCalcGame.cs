/*
 * Runs the star division game. Each round picks a random equation, pulls its seven numbers into
 * the stars, and asks for two of them. The player selects an asked star and types its number on
 * the keypad, and the star reports right or wrong back through its events. Two right answers end
 * the round with a two-second pause and a fade; the fade's fully covered phase builds the next
 * round, until toAsk rounds are done. Wrong answers cost lives. activeStar is the shared link
 * between star events, keypad and eraser.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Text.RegularExpressions;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using UnityEngine;
using static EduUtils.Events.MouseEventSystem;
using EduUtils.Visual.FadeScreen;
using Random = UnityEngine.Random;


public class StarsDivisionCalcGame : CustomGameScript
{
    /// <summary>
    /// Every entry has the form (a op b) : c = a : c op b : c, so ExtractNumbers yields seven
    /// numbers at fixed positions, and the only operators are +, - and :.
    /// </summary>
    private string[] equations = {
            "(48 + 12) : 6 = 48 : 6 + 12 : 6",
    "(63 - 21) : 7 = 63 : 7 - 21 : 7",
    "(25 + 10) : 5 = 25 : 5 + 10 : 5",
    "(90 - 30) : 10 = 90 : 10 - 30 : 10",
    "(70 + 14) : 7 = 70 : 7 + 14 : 7",
    "(56 - 28) : 4 = 56 : 4 - 28 : 4",
    "(81 + 9) : 9 = 81 : 9 + 9 : 9",
    "(33 - 11) : 11 = 33 : 11 - 11 : 11",
    "(22 + 44) : 11 = 22 : 11 + 44 : 11",
    "(66 - 33) : 3 = 66 : 3 - 33 : 3",
    "(36 + 12) : 6 = 36 : 6 + 12 : 6",
    "(77 - 11) : 11 = 77 : 11 - 11 : 11",
    "(42 + 14) : 7 = 42 : 7 + 14 : 7",
    "(49 - 7) : 7 = 49 : 7 - 7 : 7",
    "(60 + 20) : 10 = 60 : 10 + 20 : 10",
    "(88 - 44) : 4 = 88 : 4 - 44 : 4",
    "(72 + 18) : 9 = 72 : 9 + 18 : 9",
    "(18 - 6) : 3 = 18 : 3 - 6 : 3",
    "(50 + 25) : 5 = 50 : 5 + 25 : 5",
    "(27 - 9) : 9 = 27 : 9 - 9 : 9"
    };

    [SerializeField]
    List<int> _numbers = new List<int>();

    [SerializeField]
    private ParticleSystemCleaner _starsFX;

    [SerializeField]
    private GameObject stars;

    [SerializeField]
    private AudioClip goodFXClip;
    [SerializeField]
    private AudioClip badFXClip;
    [SerializeField]
    private AudioClip clickFXClip;


    [SerializeField]
    private EduUtils.GameUtil.LifeHUD lifeHUD;

    [SerializeField]
    private int toAsk;
 
    [SerializeField, ReadOnly]
    private int asked;

    SoundManager _soundManager;
    SoundClip _goodFX;
    SoundClip _badFX;
    SoundClip _clickFX;

    [SerializeField]
    private GameObject eraser;

    [SerializeField]
    private DivisionCalcStar[] calcStars;

    [SerializeField]
    private ObjectSequence[] signs;


    [SerializeField]
    private ObjectSequence[] keyNumber;

    private int _solved;
    private int _toSolve;

    [SerializeField, ReadOnly]
    private DivisionCalcStar activeStar;

    private FadeScreen _fadeScreen;
    string equation;
    Randomizer equationRandom;
    private bool _canClick;
    void Start()
    {
        InitializeSoundManager();
        equationRandom = new Randomizer(equations);
        _fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE);
        // Fade events drive round changes and re-enable the eraser.
        _fadeScreen.FadeEvent += OnFade;

        eraser.AddComponent<MouseEventSystem>().MouseEvent += OnErase;

        DoAsk();
        // Key i shows child i, and that child index is the digit the key types.
        for (int i = 0; i < keyNumber.Length; i++)
        {
            ObjectSequence key = keyNumber[i];
           key.setCurrentChildIndex(i);
            key.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnKeyClick;
        }
    }

    private void OnErase(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && _canClick)
        {
            if(activeStar != null)
            {
                // ResetStar raises OnDeselect and OnReset, and both clear activeStar.
                activeStar.ResetStar();
            }    
        }
    }

    private void DoAsk()
    {
        // The value from getRandom is used as an index into equations.
        equation = equations[equationRandom.getRandom()];
        _numbers = ExtractNumbers(equation);

        int firstIndex;
        int secondIndex;
        while (true)
        {
            // Random.Range with ints excludes the upper bound, so the first asked star is on the
            // left side (0 to 2) and the second on the right side (3 to 6).
            firstIndex = Random.Range(0, 3);
            secondIndex = Random.Range(3, 7);

            // Skips the pairs 0 and 3 and 1 and 5, where both positions hold the same term, such
            // as 48 twice in the first equation.
            if (firstIndex == 0 && secondIndex == 3)
            {
                continue;
            }

            if (firstIndex == 1 && secondIndex == 5)
            {
                continue;
            }

            break;
        }
        int[] starsToAsk = { firstIndex, secondIndex };

        _toSolve = starsToAsk.Length;

        // Handlers are added each round and removed in OnFade before the next DoAsk, so they do
        // not pile up; calcStars needs at least seven entries.
        for (int i = 0; i < _numbers.Count; i++)
        {
            calcStars[i].InitStar(_numbers[i]);
            calcStars[i].OnSelect += HandleStarSelect;
            calcStars[i].OnDeselect += HandleStarDeselect;
            calcStars[i].OnCheck += HandleStarCheck;
            calcStars[i].OnReset += HandleStarDeselect;
        }

        for(int i = 0; i < starsToAsk.Length; i++)
        {
            calcStars[starsToAsk[i]].SetActive(true);
        }

        _canClick = true;
        Debug.Log(equation);
        SetSigns(equation.Trim());
    }

    private List<int> ExtractNumbers(string equation)
    {
        List<int> result = new List<int>();
        string pattern = @"\d+";

        // Each run of digits becomes one number, in reading order.
        foreach (Match match in Regex.Matches(equation, pattern))
        {
            result.Add(int.Parse(match.Value));
        }

        return result;
    }

    private void OnFade(FadeScreen target, FadeState state)
    {
        if(state == FadeState.TOTAL)
        {
            // Runs before DoAsk replaces _numbers, so it unsubscribes exactly the stars of the
            // finished round.
            for (int i = 0; i < _numbers.Count; i++)
            {
                calcStars[i].OnSelect -= HandleStarSelect;
                calcStars[i].OnDeselect -= HandleStarDeselect;
                calcStars[i].OnCheck -= HandleStarCheck;
                calcStars[i].OnReset -= HandleStarDeselect;
            }
            _solved = 0;
            DoAsk();
        }

        else if(state == FadeState.INVISIBLE)
        {
            _canClick = true;
        }
    }

    void InitializeSoundManager()
    {
        SoundManager.reset();
        _soundManager = SoundManager.getInstance();
        _goodFX = _soundManager.addSound(goodFXClip, "SFX");
        _badFX = _soundManager.addSound(badFXClip, "SFX");
        _clickFX = _soundManager.addSound(clickFXClip, "SFX");
    }

    /// <summary>
    /// The effect spawns at activeStar, which is still set because stars raise OnCheck before
    /// deselecting.
    /// </summary>
    private void HandleStarCheck(bool good)
    {
        if(good)
        {
            _goodFX.Play();

            _solved++;
            Instantiate(_starsFX, activeStar.transform.position, Quaternion.identity);
            if (_solved >= _toSolve)
            {
                stars.SetActive(true);
                // Invoke calls the method by name, so the string must match the method's name.
                Invoke("OnFinsish", 2f);
                return;
            }
        }
        else
        {
            _badFX.Play();
            TakeLife();
        }

    }
    private void OnFinsish()
    {
        // asked counts finished rounds; when more remain, the fade's TOTAL phase starts the next
        // round.
        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
        {
            stars.SetActive(false);
            _fadeScreen.FadeInOut(0.7f, 0.5f);
        }
    }

    private void TakeLife()
    {
        int lifes = lifeHUD.decreaseLifes();
        if (lifes <= 0)
        {
            Debug.Log("END GAME BAD!");
            die(0);
        }
    }

    /// <summary>
    /// Selecting another star does not deselect the previous one; only the reference moves.
    /// </summary>
    private void HandleStarSelect(DivisionCalcStar star)
    {
        activeStar = star;
    }

    private void HandleStarDeselect()
    {
        activeStar = null;
    }

    /// <summary>
    /// Unlike the eraser, key clicks are not gated by _canClick.
    /// </summary>
    void OnKeyClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            _clickFX.Play();

            // Kills the key's running scale tweens, so quick clicks do not overlap them.
            target.transform.DOKill();
            target.transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutBack);
            // The delay lets the 0.25 s grow finish before the key shrinks back.
            target.transform.DOScale(1.0f, 0.25f).SetEase(Ease.OutBack).SetDelay(0.25f);
            if (activeStar)
            {
                activeStar.SetNumber((int)target.CurrentChildIndex);
            }
        }
    }

    /// <summary>
    /// Counts the sign slots filled so far; signs needs one entry per operator, which is five for
    /// the first equation.
    /// </summary>
    private int _signIndex = 0;

    void SetSigns(string equation)
    {
        _signIndex = 0;
        for(int i = 0; i < equation.Length; i++)
        {
            switch(equation[i])
            {
                case ' ':
                    continue;
                case '+':
                    // Child indices 0, 1 and 2 stand for +, - and :. Brackets and = have no case
                    // and are skipped.
                    signs[_signIndex].setCurrentChildIndex(0);
                    _signIndex++;
                    break;
                case '-':
                    signs[_signIndex].setCurrentChildIndex(1);
                    _signIndex++;
                    break;
                case ':':
                    signs[_signIndex].setCurrentChildIndex(2);
                    _signIndex++;
                    break;
            }
        }
    }

}
