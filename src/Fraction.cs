/*
 * Drives an on-screen column sum made of a three-digit first term, a sign, a three-digit second
 * term and result cells. Cells are filled one at a time under a hover marker. Awake gathers the
 * cells into one ordered list and hides them; Init puts the marker on the first cell.
 * SetCurrentCellNumber writes a digit and advances, and OnRemove steps back and erases.
 * GetFraction turns the cells into the two terms and the entered result, while the check button
 * only raises OnCheck and leaves the comparison to listeners.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Kind of key a ClickableNumberKey reports; a key with no flag set reports NONE.
/// </summary>
public enum KeyType { NONE,ADDITION,SUBTRACT,REMOVE }

public class Fraction : MonoBehaviour {
  [SerializeField] GameObject checkButton;
  [SerializeField] GameObject hover;
  [SerializeField] ObjectSequence[] firstTermNumbers;
  [SerializeField] ObjectSequence[] secondTermNumbers;
  [SerializeField] ObjectSequence[] resultTermNumbers;
  [SerializeField] ObjectSequence sign;
  public MathUtil.MathOperation mathOperation;
  /// <summary>
  /// Every cell in fill order; _hoverIndex points into it.
  /// </summary>
  [SerializeField, ReadOnly] List<ObjectSequence> _fractionNumbers;
  public int SignIndex { get { return (int)sign.CurrentChildIndex; } }

  [SerializeField] bool _canClick = true;
  FractionNumber _targetNumber;
  int _firstTerm;
  int _secondTerm;
  /// <summary>
  /// Index of the next cell to fill; it reaches the list count once all cells are filled, and
  /// UpdateHoverPosition clamps it when placing the marker.
  /// </summary>
  int _hoverIndex = 0;

  public event Action<Fraction> CellNumberClick;
  public event Action OnFractionComplete;
  public event Action OnCheck;



  void Start() {
    checkButton.AddComponent<MouseEventSystem>().MouseEvent += DoCheck;
  }

  void DoCheck(GameObject target,MouseEventType type) {
    if(type==MouseEventType.MOUSE_DOWN) {

      OnCheck?.Invoke();
    }
  }

  public void SetCurrentCellNumber(int number) {
    // A hidden marker means no cell awaits input, so digits are ignored until OnRemove or Init
    // shows it again.
    if(!hover.activeSelf) return;
    _fractionNumbers[_hoverIndex].gameObject.SetActive(true);
    _fractionNumbers[_hoverIndex].setCurrentChildIndex(number);
    _hoverIndex++;
    // After the last cell the marker hides and the index is left at the count.
    if(_hoverIndex>=_fractionNumbers.Count) {
      hover.SetActive(false);
    }
    GetFraction();
    // For subtraction with both terms complete, input stops once the result has as many digits as
    // the difference, so no leading cell can be filled.
    if(mathOperation==MathUtil.MathOperation.SUBTRACTION && firstTermNumbers[0].gameObject.activeSelf && firstTermNumbers[1].gameObject.activeSelf && firstTermNumbers[2].gameObject.activeSelf && secondTermNumbers[0].gameObject.activeSelf && secondTermNumbers[1].gameObject.activeSelf && secondTermNumbers[2].gameObject.activeSelf) {
      int firstTerm = ((int)firstTermNumbers[0].CurrentChildIndex * 100) + ((int)firstTermNumbers[1].CurrentChildIndex * 10) + ((int)firstTermNumbers[2].CurrentChildIndex);
      int secondTerm = ((int)secondTermNumbers[0].CurrentChildIndex * 100) + ((int)secondTermNumbers[1].CurrentChildIndex * 10) + ((int)secondTermNumbers[2].CurrentChildIndex);
      if(firstTerm>secondTerm) {
        if(firstTerm - secondTerm<100 && firstTerm - secondTerm>=10) {
          Debug.Log("Result is less than 100");
          // With three cells per term, result units sit at index 7, tens at 8 and hundreds at 9.
          // For 352 − 340 = 12, typing 2 and then 1 brings the index to 9, hides the marker and
          // steps back to 8, the last filled cell, ready for OnRemove.
          if(_hoverIndex>=9) {
            hover.gameObject.SetActive(false);
            _hoverIndex--;
            return;
          }
        }
        else if(firstTerm - secondTerm<10) {
          Debug.Log("Result is less than 10");
          // A one-digit difference stops after the units cell at index 7.
          if(_hoverIndex>=8) {
            hover.gameObject.SetActive(false);
            _hoverIndex--;
            return;
          }
        }
        else {
          Debug.Log("Result is greater than 100");
        }
      }
    }
    Debug.Log(_hoverIndex);
    UpdateHoverPosition();
  }

  public void ResetFraction() {
    // Hides every cell but leaves _hoverIndex as it is; Init resets it.
    foreach(ObjectSequence sequence in _fractionNumbers) {
      sequence.gameObject.SetActive(false);
    }
  }

  public void Deactivate() {
    checkButton.gameObject.SetActive(false);
    _canClick = false;
  }

  public void OnRemove() {
    // With the marker shown, the index is on an empty cell, so it steps back to the last filled
    // one; with it hidden, the index already points there or past the end, which the clamp
    // corrects.
    if(hover.activeSelf) _hoverIndex--;
    hover.gameObject.SetActive(true);
    _hoverIndex = Mathf.Clamp(_hoverIndex,0,_fractionNumbers.Count-1);
    // Example: after three digits the index is 3, becomes 2, and the third cell is hidden again;
    // at index 0 the first cell is simply hidden.
    _fractionNumbers[_hoverIndex].gameObject.SetActive(false);
    UpdateHoverPosition();
  }

  public (int,int,int) GetFraction() {
    uint firstTerm = (firstTermNumbers[0].CurrentChildIndex * 100) + (firstTermNumbers[1].CurrentChildIndex * 10) + firstTermNumbers[2].CurrentChildIndex;
    uint secondTerm = (secondTermNumbers[0].CurrentChildIndex * 100) + (secondTermNumbers[1].CurrentChildIndex * 10) + secondTermNumbers[2].CurrentChildIndex;
    uint result = 0;
    if(mathOperation==MathUtil.MathOperation.SUBTRACTION) {
      int difference = (int)(firstTerm - secondTerm);
      // Only as many result cells as the difference has digits are read, a hidden one as 0. Any
      // extra visible leading digit makes the result 0 so the answer fails.
      if(difference>=100)
        result = (resultTermNumbers[0].gameObject.activeSelf ? resultTermNumbers[0].CurrentChildIndex * 100 : 0) + (resultTermNumbers[1].gameObject.activeSelf ? resultTermNumbers[1].CurrentChildIndex * 10 : 0) + (resultTermNumbers[2].gameObject.activeSelf ? resultTermNumbers[2].CurrentChildIndex : 0);
      else if(difference>=10 && difference<100) {
        // Example: 352 − 307 = 45 counts only with tens 4 and units 5 shown and the hundreds cell
        // hidden, giving 45.
        if(resultTermNumbers[1].gameObject.activeSelf && resultTermNumbers[2].gameObject.activeSelf && !resultTermNumbers[0].gameObject.activeSelf)
          result = (resultTermNumbers[1].CurrentChildIndex * 10) + resultTermNumbers[2].CurrentChildIndex;
        else result = 0;
      }
      else {
        if(resultTermNumbers[1].gameObject.activeSelf)
          result = 0;
        else result = resultTermNumbers[2].gameObject.activeSelf ? resultTermNumbers[2].CurrentChildIndex : 0;
      }
    }
    else {
      // A hidden cell counts as 0, so a digit erased or left from an earlier round adds nothing.
      result = (resultTermNumbers[0].gameObject.activeSelf ? resultTermNumbers[0].CurrentChildIndex * 100 : 0) + (resultTermNumbers[1].gameObject.activeSelf ? resultTermNumbers[1].CurrentChildIndex * 10 : 0) + (resultTermNumbers[2].gameObject.activeSelf ? resultTermNumbers[2].CurrentChildIndex : 0);
    }
    // Returns the first term, the second term and the entered result, in that order.
    return ((int)firstTerm,(int)secondTerm,(int)result);
  }

  void ConvigureFraction() {
    _fractionNumbers = new List<ObjectSequence>();
    foreach(ObjectSequence number in firstTermNumbers) {
      _fractionNumbers.Add(number);
    }
    _fractionNumbers.Add(sign);
    foreach(ObjectSequence number in secondTermNumbers) {
      _fractionNumbers.Add(number);
    }
    // Result cells go in reverse so they fill from right to left, units first, as in written
    // column arithmetic.
    for(int i = resultTermNumbers.Length-1;i>=0;i--) {
      _fractionNumbers.Add(resultTermNumbers[i]);
    }
    foreach(ObjectSequence number in _fractionNumbers) {
      // Every cell starts hidden and shows only once a digit is typed into it.
      number.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// This runs in Awake, so the cell list is ready and the check button hidden before other
  /// scripts call Init or SetCurrentCellNumber in their Start.
  /// </summary>
  void Awake() {
    _canClick = false;
    checkButton.SetActive(false);
    ConvigureFraction();
  }

  void UpdateHoverPosition() {
    // Keeps the marker on the last cell when the index has run past the end.
    _hoverIndex = Mathf.Clamp(_hoverIndex,0,_fractionNumbers.Count-1);
    hover.transform.position = _fractionNumbers[_hoverIndex].transform.position;
  }

  public void Init(MathUtil.SimpleCalc calc) {
    _canClick = true;
    checkButton.SetActive(true);
    // Each problem restarts input at the first cell; hiding old digits is left to ResetFraction.
    _hoverIndex = 0;
    hover.SetActive(true);
    UpdateHoverPosition();
  }

}
