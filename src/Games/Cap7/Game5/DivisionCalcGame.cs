/*
 * Runs a division exercise: a random multiple of four drawn with bounds 44 and 96 is shown, and
 * the player taps digit and symbol tiles to fill answer cells in order. The check button compares
 * the entered text with the expected "n:4=q" string. A right answer shows stars, and after two
 * seconds either ends the game with success once toAsk rounds are done or fades to a new round. A
 * wrong answer costs a life and ends the game at zero. _canClick blocks input from a correct
 * answer until the fade completes, and _cellIndex tracks the next empty cell.
 */
using System;
using System.Text;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Serialization;
using Random = System.Random;

namespace Games.Cap7.Game5
{
    public class DivisionCalcGame : CustomGameScript
    {
        [SerializeField] private LifeHUD life;
        [SerializeField] private AudioClip goodFX;
        [SerializeField] private AudioClip badFX;
        [SerializeField] private GameObject stars;
        [SerializeField] private GameObject hover;
        [SerializeField] private GameObject[] badHovers;
        [SerializeField] private ObjectSequence[] numbers;
        [SerializeField] private ObjectSequence[] calcNumbers;
        [SerializeField] private GameObject eraser;
        [SerializeField] private ObjectSequenceNumberDisplay textNumber;
        [SerializeField] private GameObject checkButton;
        /// <summary>
        /// Number of correct answers needed before the game ends with success.
        /// </summary>
        [SerializeField] private int toAsk;

        [SerializeField] [ReadOnly] private int asked;
        
        /// <summary>
        /// Next answer cell to fill; equals calcNumbers.Length when every cell is full.
        /// </summary>
        private int _cellIndex;
        /// <summary>
        /// Text built from the currently visible answer cells; compared against _calcString on
        /// check.
        /// </summary>
        [FormerlySerializedAs("calcString")] [SerializeField] [ReadOnly] private string formedCalcString;
        [SerializeField] [ReadOnly] private string _calcString;

        private bool _canClick = true;
        private SoundManager _sManager;
        private SoundClip _goodFXClip;
        private SoundClip _badFXClip;
        private EduUtils.Visual.FadeScreen.FadeScreen _fsScreen;
        
        private void Start()
        {
            _fsScreen = EduUtils.Visual.FadeScreen.FadeScreen.CreateFadeScreen(EduUtils.Visual.FadeScreen.FadeState.INVISIBLE, "fadeScreen");
            _fsScreen.FadeEvent += OnFade;
            
            InitializeEvents();
            InitializeSoundManager();
            // The first round is built here; later rounds are built from OnFade.
            Init();
        }   
        
        private void OnFade(EduUtils.Visual.FadeScreen.FadeScreen target, EduUtils.Visual.FadeScreen.FadeState state)
        {
            // Init runs when the fade reports VISIBLE, and clicks blocked by a correct answer
            // resume only when it reports INVISIBLE.
            if (state == EduUtils.Visual.FadeScreen.FadeState.VISIBLE)
            {
                Init();
            }
            
            else if(state == EduUtils.Visual.FadeScreen.FadeState.INVISIBLE)
            {
                _canClick = true;
            }
        }

        private void InitializeEvents()
        {
            foreach (ObjectSequence number in numbers)
            {
                // Each number tile gets a mouse-event component; its current child index is the
                // value it enters.
                number.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += DoNumberClick;
            }

            foreach (ObjectSequence calcNumber in calcNumbers)
            {
                // Answer cells start hidden, and a cell counts as filled only while it is active.
                calcNumber.gameObject.SetActive(false);
            }

            eraser.AddComponent<MouseEventSystem>().MouseEvent += (target, type) =>
            {
                if (type != MouseEventType.CLICK)
                {
                    return;
                }

                if (!_canClick)
                {
                    return;
                }

                // Steps back one cell and hides it; the clamp keeps the index valid, so erasing
                // with nothing filled goes from -1 back to 0 and hides cell 0 again.
                _cellIndex--;
                _cellIndex = Mathf.Clamp(_cellIndex, 0, calcNumbers.Length - 1);
                calcNumbers[_cellIndex].gameObject.SetActive(false);

                UpdateHoverPosition();

                formedCalcString = FormatCalcString();
            };

            checkButton.AddComponent<MouseEventSystem>().MouseEvent += (target, type) =>
            {
                if (type != MouseEventType.CLICK)
                {
                    return;
                }

                if (!_canClick)
                {
                    return;
                }

                // Exact string comparison, so the entry must match character for character, e.g.
                // "48:4=12"; extra or missing cells fail.
                if (_calcString == formedCalcString)
                {
                    _goodFXClip.Play();
                    // Clicks stay off until the next fade completes, or for good once the game
                    // ends.
                    _canClick = false;
                    Debug.Log("Good!");
                    stars.SetActive(true);
                    Invoke(nameof(OnFinsh), 2);
                }

                else
                {
                    Debug.Log("Bad!");
                    _badFXClip.Play();
                    // A wrong entry stays in the cells with clicks enabled, so the player can
                    // erase and retry; the game ends when the returned life count is zero or less.
                    if (life.decreaseLifes() <= 0)
                    {
                        Debug.Log("End Game");
                        die(0);
                    }
                }
            };
        }
        
        /// <summary>
        /// Invoked two seconds after a correct answer; counts the round, then either ends the game
        /// with die(1) or starts the fade that leads to the next round.
        /// </summary>
        private void OnFinsh()
        {
            asked++;
            if (asked >= toAsk)
            {
                _canClick = false;
                Debug.Log("End Game");
                die(1);
            }
            
            else {
                _fsScreen.FadeInOut(0.7f, 0.5f);
                stars.gameObject.SetActive(false);
            }
        }

        private void InitializeSoundManager()
        {
            SoundManager.reset();
            _sManager = SoundManager.getInstance();
            _goodFXClip = _sManager.addSound(goodFX, "SFX");
            _badFXClip = _sManager.addSound(badFX, "SFX");
        }

        private void DoNumberClick(ObjectSequence target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
            {
                return;
            }

            if (!_canClick)
            {
                return;
            }

            // Taps are ignored once every cell is filled.
            if (_cellIndex >= calcNumbers.Length)
            {
                return;
            }

            calcNumbers[_cellIndex].gameObject.SetActive(true);
            // The tile's child index is copied into the cell; FormatCalcString reads 10 as "=" and
            // 11 as ":", and any other index as its number.
            calcNumbers[_cellIndex].setCurrentChildIndex((int)target.CurrentChildIndex);
            _cellIndex++;

            UpdateHoverPosition();

            formedCalcString = FormatCalcString();
        }

        /// <summary>
        /// Moves the hover marker onto the next empty cell, or hides it when all cells are full.
        /// </summary>
        private void UpdateHoverPosition()
        {
            if (_cellIndex >= calcNumbers.Length)
            {
                hover.SetActive(false);
                return;
            }

            hover.SetActive(_cellIndex < calcNumbers.Length);
            hover.transform.position = calcNumbers[_cellIndex].transform.position;
        }

        /// <summary>
        /// Builds the entry from active cells in array order; cells are filled and erased only at
        /// the end, so the active cells always form a prefix.
        /// </summary>
        private string FormatCalcString()
        {
            StringBuilder builder = new StringBuilder();
            
            foreach (ObjectSequence calcNumber in calcNumbers)
            {
                if (calcNumber.gameObject.activeSelf)
                {
                    // Child index 10 renders as "=", 11 as ":", and anything else as its number.
                    if (calcNumber.CurrentChildIndex == 10)
                    {
                        builder.Append("=");
                    }else if (calcNumber.CurrentChildIndex == 11)
                    {
                        builder.Append(":");
                    }
                    else
                    {
                        builder.Append(calcNumber.CurrentChildIndex);                        
                    }
                }
            }

            return builder.ToString();
        }

        private void Init()
        {
            // Integer division is exact because the number is a multiple of four; e.g. 48 gives
            // _calcString "48:4=12".
            textNumber.setNumber(GetRandomNumberDivisibleByFour(44, 96));
            _calcString = new StringBuilder().Append(textNumber.currentNumber).Append(":4=").Append(textNumber.currentNumber / 4).ToString();
            Debug.Log(_calcString);
            _cellIndex = 0;
            // Resetting the index and text and hiding every cell starts each round with an empty
            // answer.
            formedCalcString = string.Empty;

            foreach (ObjectSequence calcNumber in calcNumbers)
            {
                calcNumber.gameObject.SetActive(false);
            }

            UpdateHoverPosition();
        }

        /// <summary>
        /// Each miss adds another stack frame before the next draw, and a range holding no multiple
        /// of four would never return.
        /// </summary>
        public int GetRandomNumberDivisibleByFour(int min, int max)
        {
            // Generate a random number between min and max
            Randomizer randomizer = new Randomizer(min, max, false);

            int randomNumber = randomizer.getRandom(false);

            // Check if the random number is divisible by 4
            if (randomNumber % 4 != 0)
            {
                // If it's not divisible, call the method recursively to generate a new random number
                return GetRandomNumberDivisibleByFour(min, max);
            }
            else
            {
                // If it's divisible, return the random number
                return randomNumber;
            }
        }
    }
}
