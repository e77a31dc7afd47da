/*
 * A clickable star that holds a target number and checks the digits typed into it against that
 * target. A click toggles selection and raises OnSelect or OnDeselect. SetNumber appends each
 * typed digit and shows it. Once the target's digit count is reached (one digit for 0 to 9, two
 * above 9), it raises OnCheck with the result. A right answer locks the star; a wrong one goes
 * through ResetStar, which clears the input and raises OnDeselect and then OnReset. InitStar must
 * run before SetNumber, because it sets the target and the digit slots that SetNumber and Update
 * read.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;

public class DivisionCalcStar : MonoBehaviour
{
    [SerializeField]
    private GameObject hover;

    [SerializeField]
    private ObjectSequenceNumberDisplay numberSequence;

    [SerializeField]
    private SpriteRenderer starRenderer;

    private bool isClickable = true;

    private const float _AXIS = -0.17f;
    /// <summary>
    /// -1 marks that no digit has been typed since the last reset.
    /// </summary>
    private int typedNumber = -1;

    /// <summary>
    /// Slot the next digit fills; Update also places the hover marker there.
    /// </summary>
    private int _positionIndex;

    [SerializeField, ReadOnly]
    private int _number;

    private Vector3[] _positions;

    /// <summary>
    /// True while selected; a click on a selected star deselects it.
    /// </summary>
    private bool isBlinking;

    private Vector3[] _numberPositions;

    public event UnityEngine.Events.UnityAction<DivisionCalcStar> OnSelect;
    public event UnityEngine.Events.UnityAction OnDeselect;
    public event UnityEngine.Events.UnityAction<bool> OnCheck;
    public event UnityEngine.Events.UnityAction OnReset;
    // Start is called before the first frame update
    void Start()
    {
        // Default digit positions, indexed in step with numberSequence.numbers by
        // ResetNumbersPositions.
        _numberPositions = new Vector3[] {new Vector3(-0.19f, _AXIS, 0.0f), new Vector3(0.19f, _AXIS, 0.0f) };
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnStarClick;
    }

    private void ResetNumbersPositions()
    {
        for(int i = 0; i < numberSequence.numbers.Length; i++)
        {
            numberSequence.numbers[i].transform.localPosition = _numberPositions[i];
        }
    }
    private void OnStarClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && isClickable)
        {
            if (isBlinking)
            {
                Deactivate();
            }

            else
            {
                Activate();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(_positions != null)
        {
            // Clamped because SetNumber moves the index past the last slot after the final digit;
            // for a target of 35 it reaches 2 and the hover stays on slot 1.
            _positionIndex = Mathf.Clamp(_positionIndex, 0, _positions.Length - 1);
            hover.transform.localPosition = _positions[_positionIndex];
        }    
    }

    private void Activate()
    {
        hover.SetActive(true);
        transform.DOKill();
        transform.DOScale(1.1f, 0.2f).SetEase(Ease.OutBack);
        isBlinking = true;
        OnSelect?.Invoke(this);
    }

    private void Deactivate()
    {
        hover.SetActive(false);

        transform.localScale = Vector3.one;
        isBlinking = false;

        OnDeselect?.Invoke();
    }

    /// <summary>
    /// Builds the typed value digit by digit: for target 35, keys 3 then 5 take typedNumber from -1
    /// to 3 to 35, and only the second key triggers the check.
    /// </summary>
    public void SetNumber(int number)
    {
        if(typedNumber != -1)
        {
            typedNumber = typedNumber * 10 + number;
        }

        else
        {
            typedNumber = number;
        }

        numberSequence.gameObject.SetActive(true);
        numberSequence.setNumber(typedNumber);

        // Two-digit targets are checked only when the second slot is being filled.
        if (_number > 9)
        {
            numberSequence.numbers[1].transform.localPosition = _positions[0];
            if (_positionIndex >= 1)
            {
                numberSequence.numbers[1].transform.localPosition = _positions[1];
                hover.SetActive(false);

                // OnCheck is raised before Deactivate, so listeners still see this star as
                // selected; the game reads the selected star's position in its handler.
                OnCheck?.Invoke(numberSequence.currentNumber == _number);
                if(numberSequence.currentNumber == _number)
                {
                    isClickable = false;
                    Debug.Log("Good!");
                    Deactivate();
                }

                else
                {
                    Debug.Log("Bad!");
                    // The return skips the index increment, leaving ResetStar's index of 0 for the
                    // next attempt.
                    ResetStar();
                    return;
                }
            }
        }
        else
        {
            OnCheck?.Invoke(numberSequence.currentNumber == _number);
            if (numberSequence.currentNumber == _number)
            {
                isClickable = false;
                Debug.Log("Good!");
                Deactivate();
            }

            else
            {
                Debug.Log("Bad!");
                ResetStar();
                return;
            }

            hover.SetActive(false);
        }
        _positionIndex++;
    }

    public void ResetStar()
    {
        _positionIndex = 0;
        hover.gameObject.SetActive(false);
        // typedNumber set back to -1 so the next key starts a fresh number.
        numberSequence.setNumber(0);
        numberSequence.gameObject.SetActive(false);
        typedNumber = -1;
        Deactivate();
        OnReset?.Invoke();
    }

    /// <summary>
    /// Fills in the correct value first, so a star that is not asked shows its number as plain
    /// text, which cannot be selected.
    /// </summary>
    public void SetActive(bool active)
    {
        numberSequence.setNumber(_number);
        // Falls back to this object's SpriteRenderer when none is assigned.
        if (!starRenderer)
        {
            starRenderer = GetComponent<SpriteRenderer>();
        }
        starRenderer.enabled = active;
        isClickable = active;

        // An asked star starts with cleared input and its number hidden, so the player has to type
        // it.
        if (active)
        {
            ResetStar();
            numberSequence.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Example: 12 gets two slots at x -0.2 and 0.2, while 6 gets one centred slot. The star ends
    /// hidden, unclickable and unselected, and the game enables asked stars afterwards.
    /// </summary>
    public void InitStar(int number)
    {
        isClickable = true;
        ResetNumbersPositions();
        _number = number;
        if(number > 9)
        {
            _positions = new Vector3[] { new Vector3(-0.2f, _AXIS, 0.0f),
            new Vector3(0.2f, _AXIS, 0.0f)};
        }
        else
        {
            _positions = new Vector3[] { new Vector3(0f, _AXIS, 0.0f) };
            numberSequence.numbers[1].transform.localPosition = _positions[0];
        }
        SetActive(false);
        Deactivate();
    }
}
