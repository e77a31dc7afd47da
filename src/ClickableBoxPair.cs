/*
 * Answer box for one number in a form puzzle. Its one or two digit slots are ObjectSequence
 * children that SetNumber fills one at a time, and a hover marker sits on the next free slot. A
 * click toggles the marker and raises OnSelect or OnDeselect, so a caller knows which box should
 * receive digits. After each digit the value is compared with the asked number of the
 * FormsMathForm on the same object. A match solves the box and copies the answer into every linked
 * pair, while a full wrong entry raises OnBad and clears the slots.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class ClickableBoxPair : MonoBehaviour
{
    [SerializeField, ReadOnly]
    private FormsMathForm mathForm;
    [SerializeField]
    private GameObject hover;
    [SerializeField]
    private ObjectSequence[] numbers;
    [SerializeField]
    private ClickableBoxPair[] clickableBoxPairs;

    /// <summary>
    /// Slot that the next digit goes into. SetNumber advances it, ResetNumber returns it to 0, and
    /// UpdateHoverPosition hides the marker once it passes the last slot.
    /// </summary>
    int _hoverPositionIndex = 0;
    public int AskedNumber
    {
        get
        {
            return mathForm.askedNumber;
        }
    }

    public event UnityAction<ClickableBoxPair> OnSelect;
    public event UnityAction OnDeselect;
    public event UnityAction OnBad;
    public bool IsSolved { get; private set; }

    public event UnityAction<Transform> OnSolve;

    private void Awake()
    {
        if (!mathForm)
        {
            mathForm = GetComponent<FormsMathForm>();
        }
    }

    private void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;
    }

    private void OnClick(GameObject target, EduUtils.Events.MouseEventType type)
    {
        // Solved boxes ignore clicks. Otherwise the hover marker's visibility is the selection
        // state, and each press flips it.
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN)
        {
            if (!IsSolved)
            {
                if (!hover.activeSelf)
                {
                    hover.SetActive(true);
                    OnSelect?.Invoke(this);
                    UpdateHoverPosition();
                }
                else
                {
                    hover.SetActive(false);
                    OnDeselect?.Invoke();
                }
            }
        }
    }

    public int GetNumber()
    {
        // Two-digit answers read slot 0 as tens and slot 1 as units, so 4 and 2 give 42. While
        // either slot is hidden the result is 0, which no two-digit answer equals.
        if (AskedNumber > 9)
        {
            if (numbers[0].gameObject.activeSelf &&
                numbers[1].gameObject.activeSelf)
            {
                return ((int)numbers[0].CurrentChildIndex) * 10 + (int)numbers[1].CurrentChildIndex;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return (int)numbers[0].CurrentChildIndex;
        }
    }

    public void Initialize()
    {
        if (AskedNumber < 10)
        {
            numbers[0].transform.localPosition = Vector3.zero;
        }
        IsSolved = false;
        hover.SetActive(false);
    }

    public void SetNumber(int number, bool activate = false)
    {
        // This path shows the whole answer and marks the box solved without comparing it. A solved
        // box uses it to pass its answer on, and it does not reach the linked pairs of those
        // pairs.
        if (activate)
        {
            if (number < 10)
            {
                numbers[0].gameObject.SetActive(true);
                numbers[0].setCurrentChildIndex(number);
            }
            else
            {
                foreach (var num in numbers)
                {
                    num.gameObject.SetActive(true);
                }
                numbers[0].setCurrentChildIndex(number / 10);
                numbers[1].setCurrentChildIndex(number % 10);
            }
            OnSolve?.Invoke(transform);
            IsSolved = true;
            return;
        }

        // A digit typed past the last slot lands on that slot instead of indexing past the array.
        _hoverPositionIndex = Mathf.Clamp(_hoverPositionIndex, 0, numbers.Length - 1);
        numbers[_hoverPositionIndex].gameObject.SetActive(true);
        numbers[_hoverPositionIndex].setCurrentChildIndex(number);
        _hoverPositionIndex += 1;
        // Trace for asked 42: typing 4 fills slot 0, and GetNumber gives 0 with slot 1 hidden, so
        // there is no penalty and the marker moves on. Typing 3 makes 43 with both slots shown, so
        // OnBad fires and the slots clear.
        if (AskedNumber > 9)
        {
            if (GetNumber() == AskedNumber)
            {
                hover.SetActive(false);
                IsSolved = true;
                OnSolve?.Invoke(transform);
                foreach (var pair in clickableBoxPairs)
                {
                    pair.SetNumber(AskedNumber, true);
                }
                return;
            }
            else
            {
                if (GetNumber() != AskedNumber &&
                    numbers[0].gameObject.activeSelf &&
                    numbers[1].gameObject.activeSelf)
                {
                    OnBad?.Invoke();
                    ResetNumber();
                }
            }
        }
        else
        {
            if (GetNumber() == AskedNumber)
            {
                hover.SetActive(false);
                IsSolved = true;
                OnSolve?.Invoke(transform);
                foreach (var pair in clickableBoxPairs)
                {
                    pair.SetNumber(AskedNumber, true);
                }
                return;
            }
            else
            {
                // With one slot, any wrong digit is already a full entry, so it is penalised at
                // once.
                OnBad?.Invoke();
                ResetNumber();
            }
        }
        UpdateHoverPosition();
    }

    public void ResetNumber()
    {
        _hoverPositionIndex = 0;
        foreach (var num in numbers)
        {
            num.setCurrentChildIndex(0);
            num.gameObject.SetActive(false);
        }
        // This leaves the marker shown on slot 0 even when the box was not selected.
        UpdateHoverPosition();
    }

    void UpdateHoverPosition()
    {
        if (_hoverPositionIndex >= numbers.Length)
        {
            hover.SetActive(false);
            return;
        }
        else
        {
            hover.SetActive(true);
            hover.transform.position = numbers[_hoverPositionIndex].transform.position;
        }
    }
}
