/*
 * A digit built on ObjectSequence: the current child is the digit, Show and Hide switch its sprite
 * between white and fully transparent, and a mouse down raises OnNumberClick with this instance.
 */
using System;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class FractionNumber : ObjectSequence {
  public event Action<FractionNumber> OnNumberClick;

  void Start() {
    // The listener is attached only in play mode.
    if(Application.isPlaying)
      gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;
  }

  public void Show() {
    CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
  }

  public void Hide() {
    CurrentChild.GetComponent<SpriteRenderer>().color = Color.clear;
  }

  void OnClick(GameObject target,MouseEventType type) {
    if(type==MouseEventType.MOUSE_DOWN) {
      OnNumberClick?.Invoke(this);
    }
  }

  public void SetNumber(int number) {
    setCurrentChildIndex(number);
  }

  public void RemoveNumber() {
    setCurrentChildIndex(0);
  }

}
