/*
 * A clickable key that raises OnClick on mouse down with a key type taken from its flags and with
 * itself, so listeners can read its digit through GetNumber.
 */
using System;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class ClickableNumberKey : MonoBehaviour {

  ObjectSequence numberSequence;
  [SerializeField] bool isAdditionSign;
  [SerializeField] bool isSubstractionSign;
  [SerializeField] bool isRemove;
  public event Action<KeyType,ClickableNumberKey> OnClick;
  public event Action OnDeselect;

  void Start() {
    // Falls back to the first ObjectSequence among its children.
    if(numberSequence==null)
      numberSequence = GetComponentInChildren<ObjectSequence>();
    gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnNumberKeyClick;
  }

  public int GetNumber() {
    return (int)numberSequence.CurrentChildIndex;
  }

  void OnNumberKeyClick(GameObject target,MouseEventType type) {
    if(type==MouseEventType.MOUSE_DOWN) {
      KeyType keyType = KeyType.NONE;
      // Flags are checked in this order, so addition wins when several are set, and no flag gives
      // NONE.
      if(isAdditionSign) {
        keyType = KeyType.ADDITION;
      }
      else if(isSubstractionSign) {
        keyType = KeyType.SUBTRACT;
      }
      else if(isRemove) {
        keyType = KeyType.REMOVE;
      }
      OnClick?.Invoke(keyType,this);
    }
  }
}
