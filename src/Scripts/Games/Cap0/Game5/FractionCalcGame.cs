/*
 * Runs a game in which each level generates a calculation, shows its two terms, and has the player
 * build two Fraction objects in turn, with fractionIndex choosing which one receives keypad
 * digits, erasing and checking. Each fraction raises OnCheck, and HandleFractionCheck judges the
 * entry against the calculation according to that fraction's mathOperation and sign. A correct
 * entry deactivates the fraction and advances the index. After index 1, a two-second coroutine
 * either ends the game or fades. OnFade then generates a new calculation at OPAQUE and re-enables
 * clicks at INVISIBLE. A wrong entry costs a life.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.GameUtil;
using EduUtils.Sound;
using MathUtil;
using UnityEngine;

namespace Scripts.Games.Cap0.Game5
{
    public class FractionCalcGame : CustomGameScript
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
		private Transform[] fractionsPosTransform;

        [SerializeField]
        private ParticleSystemCleaner starsFX;

        [SerializeField]
        private GameObject finalStars;

        [SerializeField]
		private SimpleCalcGenerator calcGenerator;

		[SerializeField]
		private ObjectSequenceNumberDisplay firstTermNumber;

		[SerializeField]
		private ObjectSequenceNumberDisplay secondTermNumber;

		[SerializeField]
		private GameObject eraser;

		[SerializeField]
		private ObjectSequence[] keyboard;

		[SerializeField]
        private Fraction[] fractions;

        private int selectedNumber;

        private KeyType kType;

        private SimpleCalc calc;

        private FadeScreen fadeScreen;

		/// <summary>
		/// Selects which Fraction receives keys, erasing and checks. It runs 0 then 1 and is reset
		/// to 0 when a level completes.
		/// </summary>
		[SerializeField]
		[ReadOnly]
		private int fractionIndex;

		[SerializeField]
		private int toAsk;

		[SerializeField]
		[ReadOnly]
		private int asked;

		/// <summary>
		/// Local x positions for a three-digit, a two-digit and a one-digit number, in that order.
		/// </summary>
		public float[] xPositions;

		/// <summary>
		/// False from level completion until the fade becomes invisible, so keys and the eraser do
		/// nothing in between.
		/// </summary>
		private bool canClick = true;

        private SoundManager soundManager;

        private SoundClip goodFXSoundClip;

        private SoundClip badFXSoundClip;

        private SoundClip clickFXSoundClip;

		private void Start()
        {
            InitializeSoundManager();

            fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
            fadeScreen.FadeEvent += OnFade;

            foreach (var key in keyboard)
            {
                key.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnKeyClick;
            }

            // Both fractions report to the same handlers, which act on fractions[fractionIndex]
            // rather than on whichever fraction raised the event.
            foreach (var fraction in fractions)
            {
                fraction.OnFractionComplete += HandleFractionComplete;
                fraction.OnCheck += HandleFractionCheck;
            }

			eraser.AddComponent<MouseEventSystem>().MouseEvent += Erase;

            GenerateCalc();
        }

        //----------------------------------------------------------

		private void Erase(GameObject target, MouseEventType type)
		{
            if(type == MouseEventType.CLICK && canClick)
            {
                clickFXSoundClip.Play();
                // Removal is left to the active Fraction through OnRemove.
                fractions[fractionIndex].OnRemove();
            }
		}

        //----------------------------------------------------------

		private void OnKeyClick(ObjectSequence target, MouseEventType type)
        {
            if(type == MouseEventType.CLICK && canClick)
            {
				clickFXSoundClip.Play();

				// DOKill stops any earlier pulse, so a fast repeat click restarts the animation:
				// up to 1.05 in 0.15 s, then back to 1.0 after a 0.15 s delay.
				target.transform.DOKill();
				target.transform.DOScale(1.05f, 0.15f).SetEase(Ease.OutBack);
				target.transform.DOScale(1.0f, 0.15f).SetEase(Ease.OutBack).SetDelay(0.15f);

				// The key's child index is passed as the digit, so key sequences must show digit d
				// at child d.
				fractions[fractionIndex].SetCurrentCellNumber((int)target.CurrentChildIndex);
            }
		}

        //----------------------------------------------------------

		private void HandleFractionCheck()
        {
            (int first, int second, int result) = fractions[fractionIndex].GetFraction();

            bool isFractionCorrect = false;

            // Addition accepts the terms in either order. With terms 3 and 5, both 3,5,8 and 5,3,8
            // pass, but only when the chosen sign index is 10.
            if(fractions[fractionIndex].mathOperation == MathOperation.ADDITION)
            {
                isFractionCorrect = ((calc.getResult() == result && calc.FirstTerm == first && calc.SecondTerm == second) ||
                                (calc.getResult() == result && calc.FirstTerm == second && calc.SecondTerm == first));

                if(fractions[fractionIndex].SignIndex != 10)
                {
                    isFractionCorrect = false;
                }
            }
            else if(fractions[fractionIndex].mathOperation == MathOperation.SUBTRACTION)
            {
                int firstTerm = 0;
				int secondTerm = 0;
				int difference = 0;

				// Subtraction expects the larger term first. With terms 3 and 9 the only accepted
				// entry is 9,3,6 with sign index 11. Equal terms give a difference of 0.
				if (calc.FirstTerm > calc.SecondTerm)
				{
					firstTerm = calc.FirstTerm;
                    secondTerm = calc.SecondTerm;
				}
                else
                {
					firstTerm = calc.SecondTerm;
					secondTerm = calc.FirstTerm;
				}

                difference = firstTerm - secondTerm;

                Debug.Log("Result: " + difference + " First: " + firstTerm + " Second: " + secondTerm + " C: " + result);
                
                
				isFractionCorrect = (difference == result && firstTerm == first && secondTerm == second);

                if (fractions[fractionIndex].SignIndex != 11)
                {
                    isFractionCorrect = false;
                }
            }
            

            if (isFractionCorrect)
            {
                goodFXSoundClip.Play();
                Debug.Log("Good!");
                // The fraction is deactivated before moving on, and HandleFractionComplete then
                // advances to the next fraction or ends the level.
                fractions[fractionIndex].Deactivate();
                HandleFractionComplete();
            }
            else
            {
				// The wrong entry is left in place, and only a life is taken.
				int lifes = lifeHud.decreaseLifes();

				if (lifes <= 0)
				{
					Debug.Log("END GAME BAD!");
					die(0);
				}
				else
				{
					badFXSoundClip.Play();
				}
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

        //----------------------------------------------------------

        private void OnFade(FadeScreen target, FadeState state)
		{
			if (state == FadeState.OPAQUE)
			{
                GenerateCalc();
			}
            else if (state == FadeState.INVISIBLE)
            {
                canClick = true;
            }
		}

		//----------------------------------------------------------

        private void HandleFractionComplete()
        {
            // Stars appear at the position of the fraction just finished, so fractionsPosTransform
            // is indexed the same way as fractions.
            Instantiate(starsFX, fractionsPosTransform[fractionIndex].position, Quaternion.identity);

            // Finishing the second fraction ends the level. The index goes back to 0 here, so the
            // next GenerateCalc starts with the first fraction.
            if(fractionIndex >= 1)
            {
                canClick = false;
                Debug.Log("Level complete!");
                finalStars.SetActive(true);
                StartCoroutine(OnLevelComplete());
                fractionIndex = 0;
                selectedNumber = 0;
            }
            else
            {
                // The next fraction is initialized with the same calculation, so both fractions
                // work on one pair of terms.
                fractionIndex++;
                InitFraction();
            }
        }

        //----------------------------------------------------------

        private System.Collections.IEnumerator OnLevelComplete()
        {
            // The level is counted before the two-second pause in which the final stars are shown.
            asked++;
            yield return new WaitForSeconds(2.0f);
            if (asked >= toAsk)
            {
                Debug.Log("END GAME GOOD!");
                die(1);
            }
            else
            {
                
                fadeScreen.FadeInOut(0.7f, 0.5f);
            }
        }

        //----------------------------------------------------------

        private void OnNumberDeslect()
        {
            selectedNumber = 0;
        }

        //----------------------------------------------------------

        private void HandleNumberKeyClick(KeyType keyType, ClickableNumberKey target)
        {
            if(canClick)
            {
				target.transform.DOKill();
				target.transform.DOScale(1.05f, 0.15f).SetEase(Ease.OutBack);
				target.transform.DOScale(1.0f, 0.15f).SetEase(Ease.OutBack).SetDelay(0.15f);
				clickFXSoundClip.Play();
                selectedNumber = target.GetNumber();
                fractions[fractionIndex].SetCurrentCellNumber(selectedNumber);
            }
        }
        //----------------------------------------------------------


        private void GenerateCalc()
        {
			// When the index is above 0 at this point, the generator is set to subtraction only.
			// The flags stay set for every later Configure call.
			if (fractionIndex > 0)
			{
                calcGenerator.useAddition = false;
				calcGenerator.useSubstraction = true;
			}
			calcGenerator.Configure();

            calc = calcGenerator.GenerateCalc(true);

            Debug.Log(calc.ToString());

            firstTermNumber.setNumber(calc.FirstTerm);

            secondTermNumber.setNumber(calc.SecondTerm);

            // Every fraction is reset, but only the one at fractionIndex is initialized with the
            // new calculation.
            foreach (Fraction fraction in fractions)
			{
                fraction.ResetFraction();
            }
            
            InitFraction();
            

			UpdateNumberPosition(firstTermNumber.transform, calc.FirstTerm);

			UpdateNumberPosition(secondTermNumber.transform, calc.SecondTerm);

		}

        private void InitFraction()
		{
            fractions[fractionIndex].Init(calc);
		}

        /// <summary>
        /// Places a number display by digit count. For example, 45 uses xPositions[1]. Any value
        /// below 10, including a negative one, uses xPositions[2], and 1000 or more leaves the
        /// position unchanged.
        /// </summary>
        private void UpdateNumberPosition(Transform target, int number)
        {
            if(number < 1000 && number >= 100)
            {
                target.transform.localPosition = new Vector3(xPositions[0], 0, 0);
            }
            else if(number < 100 && number >= 10)
            {
				target.transform.localPosition = new Vector3(xPositions[1], 0, 0);
			}
            else if(number < 10)
            {
				target.transform.localPosition = new Vector3(xPositions[2], 0, 0);
			}
        }
    }
}
