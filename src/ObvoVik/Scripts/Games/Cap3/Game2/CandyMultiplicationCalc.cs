/*
 * Runs a multiplication quiz in which each round shows a generated calculation's first term as
 * candies and digit sequences, and the player types the product digit by digit on an on-screen
 * keypad. Start wires the keypad, check button and eraser, configures the generator and sounds,
 * then asks the first round. hoverIndex is a shared cursor into resultNumbers: keypad presses fill
 * a slot and advance it, and the eraser steps it back and hides that slot. A correct check blocks
 * input, shows stars and, two seconds later, either ends the game or starts a fade. The fade's
 * opaque point asks the next round, and its invisible point re-enables clicks. A wrong check costs
 * a life and ends the game when none are left.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.GameUtil;
using EduUtils.Sound;
using MathUtil;
using TMPro;
using UnityEngine;

namespace ObvoVik.Scripts.Games.Cap3.Game2
{
    public class CandyMultiplicationCalc : CustomGameScript
    {
        [SerializeField]
        private LifeHUD lifeHud;


        [SerializeField]
        private AudioClip goodFXClip;

        [SerializeField]
        private AudioClip badFXClip;

        [SerializeField]
        private AudioClip clickFXClip;

        [SerializeField]
        private GameObject[] candys;

        [SerializeField]
        private GameObject stars;

        [SerializeField]
        private GameObject hover;

        [SerializeField]
        private GameObject eraser;

        [SerializeField]
        private GameObject checkButton;

        [SerializeField]
        private SimpleCalcGenerator calcGenerator;

        [SerializeField]
        private ObjectSequence firstNumber;

        [SerializeField]
        private ObjectSequenceNumberDisplay secondNumber;

        [SerializeField]
        private ObjectSequence thirdNumber;

        [SerializeField]
        private ObjectSequence fractionFirstNumber;

        [SerializeField]
        private ObjectSequenceNumberDisplay fractionSecondNumber;

        [SerializeField]
        private ObjectSequence[] resultNumbers;

        [SerializeField]
        private ObjectSequence[] buttons;

        [SerializeField]
		private int toAsk;

        [SerializeField]
        [ReadOnly]
		private int asked;

        /// <summary>
        /// Cleared on a correct answer and set again only when the fade screen becomes invisible,
        /// so check and eraser clicks do nothing from a correct answer until the next round is on
        /// screen.
        /// </summary>
        private bool _canClick = true;

        private SimpleCalc _calc;

        private SoundManager _soundManager;

        private SoundClip _goodFXSoundClip;

        private SoundClip _badFXSoundClip;

        private SoundClip _clickFXSoundClip;

        /// <summary>
        /// Index of the next result slot to fill. It equals resultNumbers.Length once every slot is
        /// filled, which hides the hover marker.
        /// </summary>
        private int hoverIndex = 0;

        //----------------------------------------------------------

        private FadeScreen _fadeScreen;


        //----------------------------------------------------------

        private void Start()
        {
            // The screen starts invisible. Its FadeEvent drives every round change after the
            // first.
            _fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "fadeScreen");
            _fadeScreen.FadeEvent += OnFade;

            foreach (var sequence in buttons)
            {
                sequence.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnButtonClick;
            }

            checkButton.AddComponent<MouseEventSystem>().MouseEvent += OnCheck;

            eraser.AddComponent<MouseEventSystem>().MouseEvent += OnEraserClick;

            // Configure must run before DoAsk below, which asks this generator for the first
            // calculation.
            calcGenerator.Configure();

            InitializeSoundManager();
            
            DoAsk();
        }

        //----------------------------------------------------------

        private void OnFade(FadeScreen target, FadeState state)
		{
            if (state == FadeState.OPAQUE)
            {
                DoAsk();
            }
            else if (state == FadeState.INVISIBLE)
            {
                _canClick = true;
            }
		}


        //----------------------------------------------------------

        private void OnCheck(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                if(!_canClick) { return; }

                // The answer is read as two digits: slot 1 is tens and slot 0 is units, so child
                // indices 4 and 2 give 42. A hidden slot counts as 0, so a one-digit product is
                // typed as one digit.
                int answer = (resultNumbers[1].gameObject.activeSelf ? (int)resultNumbers[1].CurrentChildIndex * 10 : 0) + (resultNumbers[0].gameObject.activeSelf ? (int)resultNumbers[0].CurrentChildIndex : 0);
                Debug.Log("Result: " + answer);
                Debug.Log("Calc result: " + _calc.getResult());

                // Only an exact match counts, so with both slots hidden the answer is 0.
                if(_calc.getResult() == answer)
                {
                    _canClick = false;

                    _goodFXSoundClip.Play();
                    stars.SetActive(true);

                    // Input stays blocked through this two-second delay, so repeated check clicks
                    // while the stars show cannot count the same answer twice.
                    Invoke(nameof(OnAnswered), 2.0f);
                }
                else
                {
                    _badFXSoundClip.Play();
                    // decreaseLifes returns the lives left. The typed digits stay in place, so the
                    // player can erase and retype them.
                    int lifes = lifeHud.decreaseLifes();

                    if(lifes <= 0)
                    {
                        die(0);
                    }
                }
            }
		}
        
        //----------------------------------------------------------

        private void OnAnswered()
        {
            // asked counts correct rounds only. When toAsk is 0 or 1, the first correct answer
            // ends the game with die(1).
            asked++;

            if(asked >= toAsk)
            {
                Debug.Log("End game!");
                die(1);
            }
            else
            {
                stars.SetActive(false);
                // FadeInOut calls OnFade twice: at OPAQUE, DoAsk replaces the numbers while the
                // screen is covered, and at INVISIBLE, clicks come back.
                _fadeScreen.FadeInOut(0.7f, 0.5f);
            }
        }

        //----------------------------------------------------------

        private void OnEraserClick(GameObject target, MouseEventType type)
		{
            if(type == MouseEventType.CLICK && _canClick)
            {
                // The cursor steps back first and is then clamped. With two slots, from 2 (both
                // full) it moves to 1 and hides slot 1. From 0 it stays at 0 and hides slot 0
                // again.
                hoverIndex--;
                hoverIndex = Mathf.Clamp(hoverIndex, 0, resultNumbers.Length - 1);
                resultNumbers[hoverIndex].gameObject.SetActive(false);

                UpdateHoverPosition();
            }
		}

        //----------------------------------------------------------

        private void InitializeSoundManager()
        {
            SoundManager.reset();

            _soundManager = SoundManager.getInstance();

            _goodFXSoundClip = _soundManager.addSound(goodFXClip, "SFX");
            _badFXSoundClip = _soundManager.addSound(badFXClip, "SFX");
            _clickFXSoundClip = _soundManager.addSound(clickFXClip, "SFX");
        }

        //----------------------------------------------------------

        private void UpdateHoverPosition()
        {
            // After the last digit the cursor sits one past the end, and the marker is hidden
            // instead of being placed on a slot that does not exist.
            if(hoverIndex >= resultNumbers.Length)
            {
                hover.SetActive(false);
            }
            else
            {
                // The clamp only matters for a negative index, because the branch above already
                // handles values past the end.
                hoverIndex = Mathf.Clamp(hoverIndex, 0, resultNumbers.Length - 1);

                hover.SetActive(true);
                hover.transform.position = resultNumbers[hoverIndex].transform.position;
            }

        }

        //----------------------------------------------------------

		private void OnButtonClick(ObjectSequence target, MouseEventType type)
		{
			if (type == MouseEventType.CLICK)
			{
                // When every slot is full, keypad presses are ignored until the eraser frees a
                // slot.
                if (hoverIndex >= resultNumbers.Length) { return; }

                hoverIndex = Mathf.Clamp(hoverIndex, 0, resultNumbers.Length - 1);
                // The first press fills slot 0, which OnCheck reads as units, and the second fills
                // slot 1, which it reads as tens.
                resultNumbers[hoverIndex].gameObject.SetActive(true);
                // The keypad button's child index is used as the digit, so each button sequence
                // must show digit d at child d.
                resultNumbers[hoverIndex].setCurrentChildIndex((int)target.CurrentChildIndex);
                hoverIndex++;

                UpdateHoverPosition();
			}
		}

        //----------------------------------------------------------

        private void DoAsk()
        {
            _calc = calcGenerator.GenerateCalc(true);

            // The first term sets a child index on three sequences, while the second term goes to
            // number displays. Each sequence therefore needs at least FirstTerm + 1 children.
            firstNumber.setCurrentChildIndex(_calc.FirstTerm);

            secondNumber.setNumber(_calc.SecondTerm);

            thirdNumber.setCurrentChildIndex(_calc.FirstTerm);

            fractionFirstNumber.setCurrentChildIndex(_calc.FirstTerm);

            fractionSecondNumber.setNumber(_calc.SecondTerm);

            // Hiding every slot and resetting the cursor starts the new round with an empty
            // answer, which OnCheck would read as 0.
            ResetResultNumbers();

            hoverIndex = 0;
            UpdateHoverPosition();

            // Candy i is shown when i < FirstTerm. For FirstTerm 4, candys[0] to candys[3] are
            // shown and the rest are hidden. A term larger than the array shows all of them.
            for(int i = 0; i < candys.Length; i++)
            {
                candys[i].SetActive(i <= _calc.FirstTerm-1);
            }
        }

        //----------------------------------------------------------

        private void ResetResultNumbers()
		{
			foreach (ObjectSequence seq in resultNumbers)
			{
                seq.gameObject.SetActive(false);
            }
		}
    }
}
