/*
 * Collects a typed answer in a row of cells and compares it with an expected string. OnKeyClick
 * fills the next cell with a glyph index and moves the cursor on, and OnEraseClick steps the
 * cursor back and hides that cell. After either one, FormatCalcString rebuilds formedCalcString
 * from the visible cells. Input stays locked from Awake until Init supplies the answers, a correct
 * check locks it again, and OnCheck reports each result.
 */
using System.Text;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class CalcTemplate : MonoBehaviour
{
    [SerializeField]
    GameObject hover;

    [SerializeField]
    ObjectSequence[] calcNumbers;

    [SerializeField]
    GameObject eraser;

    [SerializeField]
    GameObject checkButton;

    /// <summary>
    /// Cursor for the next cell to fill, from 0 up to calcNumbers.Length; at Length the row is full
    /// and the hover is hidden.
    /// </summary>
    int _cellIndex;

    [FormerlySerializedAs("calcString")]
    [ReadOnly]
    [SerializeField]
    string formedCalcString;

    [FormerlySerializedAs("_calcString")]
    [ReadOnly]
    [SerializeField]
    string calcString;

    [ReadOnly]
    [SerializeField]
    string altCalcString;

    [FormerlySerializedAs("_isLocked")]
    [ReadOnly]
    [SerializeField]
    bool isLocked;

    public event UnityAction<bool> OnCheck;

    void Awake()
    {
        isLocked = true;
    }

    public void OnReset()
    {
        // OnReset clears the cells, the cursor and the formed text, but it leaves isLocked and the
        // expected answers as they are.
        foreach (var cell in calcNumbers)
        {
            cell.gameObject.SetActive(false);
        }
        _cellIndex = 0;
        formedCalcString = "";
    }

    void Start()
    {
        foreach (var cell in calcNumbers)
        {
            cell.gameObject.SetActive(false);
        }

        checkButton.AddComponent<MouseEventSystem>().MouseEvent += OnCheckClick;
        eraser.AddComponent<MouseEventSystem>().MouseEvent += OnEraseClick;
    }

    void OnCheckClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK) return;
        if (isLocked) return;

        bool correct = false;

        // The alternative is compared only when one was given, so an empty altAnswer cannot be
        // matched by an empty input.
        if (altCalcString != "")
        {
            correct = formedCalcString == calcString || formedCalcString == altCalcString;
        }
        else
        {
            correct = formedCalcString == calcString;
        }

        // A correct answer locks further typing, while a wrong one leaves input open for another
        // try.
        isLocked = correct;

        OnCheck?.Invoke(correct);
    }

    void OnEraseClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK) return;
        if (isLocked) return;

        // Example: with 3 cells all filled, the cursor goes from 3 to 2 and cell 2 is hidden; at 0
        // the clamp keeps it at 0 and hides cell 0 again.
        _cellIndex--;
        _cellIndex = Mathf.Clamp(_cellIndex, 0, calcNumbers.Length - 1);
        calcNumbers[_cellIndex].gameObject.SetActive(false);
        UpdateHoverPosition();

        formedCalcString = FormatCalcString();
    }

    void UpdateHoverPosition()
    {
        // Once the cursor is past the last cell there is no cell to point at, so the hover is
        // hidden.
        if (_cellIndex >= calcNumbers.Length)
        {
            hover.SetActive(false);
            return;
        }
        hover.SetActive(_cellIndex < calcNumbers.Length);
        hover.transform.position = calcNumbers[_cellIndex].transform.position;
    }

    string FormatCalcString()
    {
        var sb = new StringBuilder();
        foreach (var cell in calcNumbers)
        {
            if (!cell.gameObject.activeSelf)
                continue;
            // Child indices 0 to 9 are written as digits and 10 to 13 as symbols; for example,
            // visible cells 1, 12, 2, 13, 2 form "1*2=2", and hidden cells are skipped.
            if (cell.CurrentChildIndex == 10)
            {
                sb.Append("-"); // Negare
            }
            else if (cell.CurrentChildIndex == 11)
            {
                sb.Append(":"); // Impartire
            }
            else if (cell.CurrentChildIndex == 12)
            {
                sb.Append("*"); // Inmultire
            }
            else if (cell.CurrentChildIndex == 13)
            {
                sb.Append("="); // Egal
            }
            else
            {
                sb.Append(cell.CurrentChildIndex);
            }

        }
        return sb.ToString();
    }

    public void OnKeyClick(int index)
    {
        if (isLocked) return;
        // A full row ignores further keys.
        if (_cellIndex >= calcNumbers.Length) return;

        calcNumbers[_cellIndex].gameObject.SetActive(true);
        // The key index becomes the cell's child index, which FormatCalcString reads back.
        calcNumbers[_cellIndex].setCurrentChildIndex(index);
        _cellIndex++;

        UpdateHoverPosition();
        formedCalcString = FormatCalcString();
    }

    /// <summary>
    /// answer is the expected text and altAnswer an optional accepted alternative, compared with the text
    /// from FormatCalcString.
    /// </summary>
    public void Init(string answer, string altAnswer)
    {
        isLocked = false;
        altCalcString = altAnswer;
        calcString = answer;

        // Init does not clear the cells or the cursor; only OnReset does that.
        hover.SetActive(true);
        hover.transform.position = calcNumbers[0].transform.position;
    }


}
