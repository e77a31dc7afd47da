/*
 * Runs a matching game that shows two generated equations as text, gives each equation's result to
 * one box, and hands five apples candidate results in shuffled order: both correct results plus
 * distinct distractors. The player selects one box and one apple. Once both are selected, clicks
 * are blocked and the Check coroutine compares their Result values. On a match the apple jumps
 * into the box and the pair is locked. Once both boxes are matched, asked is counted and the game
 * either ends or fades, and OnFade at OPAQUE rebuilds the set through SetupGame. A mismatch costs
 * a life and clears the selection. The click handlers and Check share selectedBox, selectedApple,
 * canClick and calculatedEquations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using ObvoVik.Scripts.Common;
using EduUtils.GameUtil;
using EduUtils.Sound;

namespace Scripts.Games.Cap0.Game4
{
    public class EquationOrderCalcGame : CustomGameScript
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
        private GameObject stars;

        [SerializeField]
        private ClickableBox[] boxes;

        [SerializeField]
        private ClickableApple[] apples;

        [SerializeField]
        private TMP_Text firstEquationText;

        [SerializeField]
        private TMP_Text secondEquationText;
		
        [SerializeField]
        [ReadOnly]
		private int asked = 0;

		[SerializeField]
		private int toAsk;

		/// <summary>
		/// Null while no box is selected. Check starts only when this field and selectedApple are
		/// both set.
		/// </summary>
		private ClickableBox selectedBox;
        
        private ClickableApple selectedApple;

        [SerializeField]
        private MathEquation equationGenerator;

        [SerializeField]
        [ReadOnly]
        private EquationDefinition equationDefinition;

        
        /// <summary>
        /// False from the moment the second selection is made until Check finishes, and also
        /// through the end-of-set fade until ResetGame runs.
        /// </summary>
        private bool canClick = true;

        private FadeScreen fsScreen;

        /// <summary>
        /// Number of boxes matched in the current set. The set is finished when it reaches 2, one
        /// for each displayed equation.
        /// </summary>
        private int calculatedEquations = 0;

		private SoundManager soundManager;

		private SoundClip goodFXSoundClip;

		private SoundClip badFXSoundClip;

		private SoundClip clickFXSoundClip;

		private void Start()
		{
            fsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");

            // Only the OPAQUE state is handled. Clicks come back through ResetGame while the
            // screen is still covered.
            fsScreen.FadeEvent += OnFade;

            // Configure runs before SetupGame, which draws equations from this generator.
            equationGenerator.Configure();

            InitializeSoundManager();
			SetupClickEvents();
            SetupGame();
		}

        //----------------------------------------------------------

        private void OnFade(FadeScreen target, FadeState state)
        {
            if(state == FadeState.OPAQUE)
            {
                SetupGame();
            }
        }

        //----------------------------------------------------------

		private void InitializeSoundManager()
		{
			SoundManager.reset();
			soundManager = SoundManager.getInstance();

			goodFXSoundClip = soundManager.addSound(goodFXClip, "SFX");
			badFXSoundClip = soundManager.addSound(badFXClip, "SFX");
			clickFXSoundClip = soundManager.addSound(clickFXClip, "SFX");
		}

        //----------------------------------------------------------

        private void SetupGame()
        {
            // Reset runs first, so selections and locks from the previous set are cleared before
            // new results are assigned.
            ResetGame();

            GenerateAndDisplayEquations();
            
            InitializeAnswerBoxes();
        }

        //----------------------------------------------------------

        private void ResetGame()
        {
            canClick = true;
            calculatedEquations = 0;
            selectedApple = null;
            selectedBox = null;
            
            foreach (var a in apples)
            {
                a.CanClick = true;
                a.Unselect();
            }
			foreach (var b in boxes)
			{
                b.CanClick = true;
                b.Unselect();
            }
		}

        //----------------------------------------------------------

        private void SetupClickEvents()
        {
            foreach (var box in boxes)
            {
                // Clicking a box clears every box's selection first, so at most one box is
                // selected at a time; clicking the selected box unselects it. While a check runs,
                // clicks change no selection.
                box.gameObject.AddComponent<ClickableBoxMouseEvent>().MouseEvent += (ClickableBox target, MouseEventType type) => 
                {
                    // The lambda reads canClick, the class field, at click time, so clicks wait
                    // while a Check is running.
                    if (type == MouseEventType.CLICK && target.CanClick && canClick)
                    {
                        if (!target.IsSelected) ResetTargets(boxes);
                        selectedBox = target;
                        HandleTargetClick(target);
                    }
                };
            }

            foreach (var apple in apples)
            {
                apple.gameObject.AddComponent<AppleMouseEvent>().MouseEvent += (ClickableApple target, MouseEventType type) =>
                {
                    if (type == MouseEventType.CLICK && target.CanClick && canClick)
                    {
                        if (!target.IsSelected) ResetTargets(apples);
                        selectedApple = target;
                        HandleTargetClick(target);
                    }
                };
            }
        }

        //----------------------------------------------------------

        private void ResetTargets(AbstractClickableTarget[] targets)
        {
            foreach (var t in targets)
            {
                t.Unselect();
            }

            // The type of the first element decides which selection field to clear, so the array
            // must be non-empty and hold only one kind of target.
            if(targets[0].GetType() == typeof(ClickableBox))
            {
                selectedBox = null;
            }
            else
            {
                selectedApple = null;
            }
        }

        //----------------------------------------------------------

        private void HandleTargetClick(AbstractClickableTarget target)
        {
            if(!canClick) { return; }

            clickFXSoundClip.Play();

            // The click lambdas have already stored the target as the selection, so the field is
            // cleared again here when the click unselects it.
            if (target.IsSelected)
            {
                target.Unselect();
				if (target.GetType() == typeof(ClickableApple))
				{
					selectedApple = null;
				}
                else
                {
					selectedBox = null;
				}
                return; 
            }

            target.Select();

            // A single selected target only waits for its partner. The second selection starts the
            // check.
            if (selectedBox == null || selectedApple == null) { return; }

            canClick = false;

            StartCoroutine(Check());
        }

        //----------------------------------------------------------

        private IEnumerator Check()
        {
            // The short pause lets the second selection be seen before the result plays.
            yield return new WaitForSeconds(0.25f);
            if (selectedApple.Result == selectedBox.Result)
            {
                // The start position is saved so the hidden apple can be put back in place.
                // InitializeAnswerBoxes reactivates it for the next set.
                Vector3 initPos = selectedApple.transform.position;
                // The jump lands two units above the box's centre. Because the two-argument
                // Vector3 constructor is used, z is 0.
                Vector3 endPos = new Vector3(selectedBox.transform.position.x, selectedBox.transform.position.y + 2.0f);
                // The callback reads the selection fields when it runs. The 0.5 s jump ends inside
                // the 1 s wait below, before those fields are cleared.
                selectedApple.transform.DOJump(endPos, 5, 1, 0.5f).SetEase(Ease.Linear).OnComplete(() => 
                {
                    selectedApple.gameObject.SetActive(false);
                    selectedApple.transform.position = initPos;
                    selectedBox.ShowApple(true);
                });

                calculatedEquations++;
                selectedApple.Unselect();
                selectedBox.Unselect();
                // Locking the matched pair makes the click lambdas ignore both targets for the
                // rest of the set.
                selectedApple.CanClick = false;
                selectedBox.CanClick = false;
                Debug.Log("Good!");

                goodFXSoundClip.Play();

                stars.SetActive(true);

                yield return new WaitForSeconds(1.0f);

                stars.SetActive(false);

                // After the second match the coroutine exits early and leaves canClick false, so
                // nothing can be clicked during the final fade or die.
                if(calculatedEquations == 2)
                {
                    asked++;

                    if(asked >= toAsk)
                    {
                        Debug.Log("GAME DONE!");
                        die(1);
                    }
                    else
                    {
                        fsScreen.FadeInOut(0.7f, 0.5f);
                    }
                    yield break;
                }

            }
            else
            {
				// A wrong pair costs a life. At zero lives the coroutine exits before canClick is
				// restored.
				int lifes = lifeHud.decreaseLifes();

				if (lifes <= 0)
				{
					Debug.Log("END GAME BAD!");
					die(0);
					yield break;
				}

				badFXSoundClip.Play();

                Debug.Log("Bad!");
                selectedApple.Unselect();
                selectedBox.Unselect();
            }
            canClick = true;
            selectedBox = null;
            selectedApple = null;
        }

        //----------------------------------------------------------

        private void GenerateAndDisplayEquations()
        {
            equationDefinition = equationGenerator.GetRandomEquations();
            DisplayEquation(0);
            DisplayEquation(1);
        }

        //----------------------------------------------------------

        private void DisplayEquation(int index)
        {
            // Every whitespace character is removed, so "3 + 4" is shown as "3+4".
            string equation = CleanEquationString(index == 0 ? equationDefinition.leftEquation : equationDefinition.rightEquation);
            (index == 0 ? firstEquationText : secondEquationText).SetText(equation, true);
            // Box 0 takes the left equation's result and box 1 takes the right one's. These are
            // the values the apples are compared against.
            boxes[index].Result = index == 0 ? equationDefinition.leftEquationResult : equationDefinition.rightEquationResult;
        }

        //----------------------------------------------------------

        private string CleanEquationString(string equation) => Regex.Replace(equation, @"\s", string.Empty);

        //----------------------------------------------------------

        private void InitializeAnswerBoxes()
        {
            int leftResult = equationDefinition.leftEquationResult;
			int rightResult = equationDefinition.rightEquationResult;

            // The five results are shuffled so that the position of an apple does not reveal a
            // correct answer.
            int[] results = GenerateUniqueRandomResults(leftResult, rightResult);
            ArrayUtils.randomize(ref results);

            Debug.Log("Results: " + string.Join(", ", results));
            
            // Every result goes to an apple at the same index, so at least five apples are needed.
            for(int i = 0; i < results.Length; i++)
            {
                apples[i].gameObject.SetActive(true);
                apples[i].Result = results[i];
                apples[i].OnSet();
            }


            // Matched apples are hidden in the boxes again for the new set.
            foreach (var b in boxes)
            {
				b.ShowApple(false);
			}
        }

        //----------------------------------------------------------

        private int[] GenerateUniqueRandomResults(int firstResult, int secondResult)
        {
            // If both equations have the same result, the set starts with one value and four
            // distractors are added.
            HashSet<int> resultSet = new() { firstResult, secondResult };
            int difference = 10; // Zakres odchylenia od poprawnych wyników
            
            while (resultSet.Count < 5)
            {
                // Losowe wybranie jednego z poprawnych wyników i dodanie do niego odchylenia
                int basedOnResult = Random.Range(0, 2) == 0 ? firstResult : secondResult;
                // The int overload of Random.Range excludes its maximum, so the offset lies in
                // -10..10. A result of 12 gives candidates from 2 to 22, and any candidate outside
                // 1..99 or already present is drawn again.
                int newResult = basedOnResult + Random.Range(-difference, difference + 1);

                // Sprawdzenie, czy nowa wartość jest poprawna (większa od 0, mniejsza od 100 i unikalna)
                if (newResult > 0 && newResult < 100 && !resultSet.Contains(newResult))
                {
                    resultSet.Add(newResult);
                }
            }

			// Konwersja HashSet do tablicy i zwrócenie wyniku
			return resultSet.ToArray();
        }
    }
}
