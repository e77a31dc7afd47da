/*
 * Runs the bus that carries a calculation. MoveBus shows the terms and operator, snaps the bus to
 * the start point and tweens it to the origin. On arrival the bus stops, the typed digits are
 * cleared and the blinker is placed. AppendResult fills result slots in order through the shared
 * index, and UpdateBlinkerPosition moves the blinker to the next slot. OnCheck compares the typed
 * number with the calculation and reports the outcome through OnAnswer. MoveBusToEnd drives to the
 * end point and raises OnEnd.
 */
using System;
using DG.Tweening;
using EduUtils.Visual;
using MathUtil;
using UnityEngine;
using UnityEngine.Serialization;

public class BusController : MonoBehaviour
{
    /// <summary>
    /// Only indices 1 and 2 are read here: 2 is the start point and 1 is the end point.
    /// </summary>
    [SerializeField]
    private Transform[] targets;
    [SerializeField]
    private Transform[] wheels;
    [SerializeField]
    private GameObject blinker;
    [SerializeField]
    private BusCalc calcNumbers;

    [SerializeField]
    private float moveDuration;
    private Transform bus;
    private Transform start;
    private SimpleCalc currentCalc;
    private bool busStopped;

    public event Action BusMoveComplete;
    public event Action<bool> OnAnswer;
    public event Action OnEnd;
    
    private const float OffsetX = -0.76f; // Adjust this value to move terms further apart

    [Serializable]
    public class BusCalc
    {
        public ObjectSequenceNumberDisplay firstTerm;
        public ObjectSequenceNumberDisplay secondTerm;
        [FormerlySerializedAs("resultTerm")] public ObjectSequence[] resultTerms;
        public ObjectSequence sign;

        /// <summary>
        /// When both digits are visible with indices 4 and 2, this returns 42. When only the first
        /// is visible, it returns that digit. When none is visible, it returns -1.
        /// </summary>
        public int WrittenResult()
        {
            if (resultTerms[0].gameObject.activeSelf && resultTerms[1].gameObject.activeSelf)
            {
                return (int)resultTerms[0].CurrentChildIndex * 10 + (int)resultTerms[1].CurrentChildIndex;
            }
            else if (resultTerms[0].gameObject.activeSelf)
            {
                return (int)resultTerms[0].CurrentChildIndex;
            }

            return -1;
        }
    }

    private void Awake()
    {
        bus = transform;
        start = targets[2];
        
        // Saves the resting spots of the two result digits, because MoveBus moves slot 0 for
        // one-digit results and ResetNumbersaPositions must undo that.
        resultNumbersPositions = new[]
        {
            calcNumbers.resultTerms[0].transform.localPosition, calcNumbers.resultTerms[1].transform.localPosition
        };
    }

    public void MoveBusToEnd()
    {
        bus.DOMove(targets[1].position, moveDuration).SetEase(Ease.InOutQuad)
            .OnComplete(() => { OnEnd?.Invoke(); });

        foreach (var wheel in wheels)
        {
            // FastBeyond360 lets each wheel make a full turn during the move instead of taking the
            // shortest rotation.
            wheel.DOLocalRotate(new Vector3(0f, 0f, 360f), moveDuration, RotateMode.FastBeyond360);
        }
    }

    public void UpdateBlinkerPosition()
    {
        if (currentCalc != null)
        {
            // For two-digit results the blinker shows while index is 0 or 1 and sits on the slot
            // to be typed next. Once both digits are typed, it hides.
            if (currentCalc.getResult() >= 10)
            {
                blinker.SetActive(index <= 1);
                if (index <= 1)
                {
                    blinker.transform.localPosition = calcNumbers.resultTerms[index].CurrentChild.transform.position;
                }
            }
            else
            {
                // For one-digit results the blinker only shows until the single slot has been
                // filled.
                blinker.SetActive(!calcNumbers.resultTerms[0].gameObject.activeSelf);
                blinker.transform.localPosition = calcNumbers.resultTerms[0].CurrentChild.transform.position;
            }
        }
    }

    private Vector3[] resultNumbersPositions;

    private void ResetNumbersaPositions()
    {
        for (int i = 0; i < resultNumbersPositions.Length; i++)
        {
            calcNumbers.resultTerms[i].transform.localPosition = resultNumbersPositions[i];
        }
    }

    /// <summary>
    /// OnCheck reads currentCalc, which only this method sets, so it needs at least one call with a
    /// calculation first.
    /// </summary>
    public void MoveBus(SimpleCalc calc = null)
    {
        busStopped = false;

        ResetNumbersaPositions();

        // From with true jumps the bus to the start point at once, then the bus eases into the
        // world origin.
        bus.DOMove(Vector3.zero, moveDuration)
            .From(start.position, true)
            .SetEase(Ease.OutQuad).OnComplete(DispatchBusMoveComplete);

        foreach (var wheel in wheels)
        {
            wheel.DOLocalRotate(new Vector3(0f, 0f, 360f), moveDuration, RotateMode.FastBeyond360);
        }

        if (calc != null)
        {
            currentCalc = calc;
            
            Debug.Log("Received calc: " + calc);
            calcNumbers.firstTerm.setNumber(calc.FirstTerm);

            // A one-digit term moves its second digit to -0.8, and a two-digit term keeps it at
            // -0.36.
            if (calc.FirstTerm < 10)
            {
                SetTermPosition(calcNumbers.firstTerm.numbers[1].transform, new Vector3(-0.8f, 0f, 0f));
            }
            else
            {
                SetTermPosition(calcNumbers.firstTerm.numbers[1].transform, new Vector3(-0.36f, 0f, 0f));
            }

            calcNumbers.secondTerm.setNumber(calc.SecondTerm);
            if (calc.SecondTerm < 10)
            {
                SetTermPosition(calcNumbers.secondTerm.numbers[1].transform, new Vector3(-0.8f, 0f, 0f));
            }
            else
            {
                SetTermPosition(calcNumbers.secondTerm.numbers[1].transform, new Vector3(-0.36f, 0f, 0f));
            }

            foreach (var result in calcNumbers.resultTerms)
            {
                result.setCurrentChildIndex(0);
            }

            // For a result such as 6, the first slot is moved onto the second slot's spot, so the
            // single typed digit lands where units go.
            if (currentCalc.getResult() < 10)
            {
                calcNumbers.resultTerms[0].transform.localPosition = calcNumbers.resultTerms[1].transform.localPosition;
            }

            // The operator sprite uses index 0 for multiplication and index 1 for every other
            // operation.
            calcNumbers.sign.setCurrentChildIndex(calc.operation == MathOperation.MULTIPLICATION ? 0 : 1);
        }

        // Result digits start hidden whether or not a calculation was passed. WrittenResult counts
        // only visible digits.
        foreach (var resultTerm in calcNumbers.resultTerms)
        {
            resultTerm.gameObject.SetActive(false);
        }
    }


    private void SetTermPosition(Transform term, Vector3 postion)
    {
        term.localPosition = postion;
    }

    public void OnRemove()
    {
        foreach (var resultTerm in calcNumbers.resultTerms)
        {
            resultTerm.gameObject.SetActive(false);
        }

        index = 0;
        UpdateBlinkerPosition();
    }

    public void OnCheck()
    {
        // A correct answer releases the bus and hides the blinker. A wrong one keeps the bus
        // stopped and shows the blinker for another try.
        var correct = calcNumbers.WrittenResult() == currentCalc.getResult();
        busStopped = !correct;
        blinker.SetActive(busStopped);

        OnAnswer?.Invoke(correct);
    }

    /// <summary>
    /// The next result slot to fill. AppendResult advances it and OnRemove resets it to 0.
    /// </summary>
    private int index = 0;

    public void AppendResult(int number)
    {
        // Input is ignored once every slot is filled, or while the blinker is hidden, as after a
        // correct answer.
        if (index >= calcNumbers.resultTerms.Length || !blinker.activeSelf)
        {
            return;
        }

        calcNumbers.resultTerms[index].gameObject.SetActive(true);
        calcNumbers.resultTerms[index].setCurrentChildIndex(number);

        index++;

        UpdateBlinkerPosition();
    }

    private void DistributeNumbers()
    {
        CheckAndDistribute(calcNumbers.firstTerm);
        CheckAndDistribute(calcNumbers.secondTerm);
    }

    /// <summary>
    /// Moves the second digit of a one-digit term to OffsetX and leaves two-digit terms untouched.
    /// </summary>
    private void CheckAndDistribute(ObjectSequenceNumberDisplay term)
    {
        if (term.currentNumber < 10)
        {
            Distribute(term.numbers[1].transform);
        }
    }

    private void Distribute(Transform target)
    {
        target.localPosition = new Vector3(OffsetX, 0f, 0f);
    }

    /// <summary>
    /// Arrival clears any typed digits and resets index through OnRemove, so typing starts at the
    /// first slot.
    /// </summary>
    private void DispatchBusMoveComplete()
    {
        busStopped = true;
        BusMoveComplete?.Invoke();
        OnRemove();
        UpdateBlinkerPosition();
    }
}
