/*
 * A puzzle piece holding a hidden number and a colored shape. SetNumber assigns both and hides
 * them. Show reveals the number and blinks the shape until StopBlink hides everything again.
 * ToString gives the name of the piece's current shape child, which the game uses to find the
 * matching sprite.
 */
using System.Collections;
using UnityEngine;
using EduUtils.Visual;

public class RoundPuzzlePiece : MonoBehaviour {

  [SerializeField] GameObject textContainer;
  [SerializeField] ObjectSequenceNumberDisplay number;
  SpriteRenderer spriteRenderer;
  ObjectSequence pieceSequence;
  Coroutine blinkCoroutine;
  Color pieceColor;

  public void SetNumber(int number,Color c) {
    if(this.number==null) this.number = GetComponentInChildren<ObjectSequenceNumberDisplay>(true);
    if(textContainer==null) textContainer = GetChild();
    this.number.setNumber(number);
    // The color is stored only on the first call, and Hide resets the renderer to it, so the first
    // color is the one that stays.
    if(pieceSequence==null) {
      pieceSequence = GetComponent<ObjectSequence>();
      pieceColor = c;
    }
    if(spriteRenderer==null) spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    spriteRenderer.color = c;
    Hide();
    
  }

  /// <summary>
  /// Returns the first child of the first direct child that has children, or null when none has
  /// any.
  /// </summary>
  GameObject GetChild() {
    foreach(Transform t in transform) {
      if(t.childCount>0) return t.GetChild(0).gameObject;
    }
    return null;
  }

  public override string ToString() {
    return $"{pieceSequence.CurrentChild.name}";
  }
  
  public int GetNumber() {
    return number.currentNumber;
  }

  void Hide() {
    textContainer.SetActive(false);
    number.gameObject.SetActive(false);
    spriteRenderer.color = pieceColor;
    spriteRenderer.gameObject.SetActive(false);
  }

  public void Show() {
    textContainer.SetActive(true);
    number.gameObject.SetActive(true);
    if(spriteRenderer==null) spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    foreach(Transform t in transform) {
      // Each direct child gets a SpriteMask shaped by the piece's sprite.
      SpriteMask mask = t.gameObject.AddComponent<SpriteMask>();
      mask.sprite = spriteRenderer.sprite;
    }
    blinkCoroutine = StartCoroutine(Blink(spriteRenderer));
  }

  public void StopBlink() {
    if(blinkCoroutine!=null) StopCoroutine(blinkCoroutine);
    Hide();
  }


  // Coroutine to blink the target SpriteRenderer
  IEnumerator Blink(SpriteRenderer target) {
    float blinkDuration = 0.5f; // Define the blink duration
    // Runs until StopBlink stops it, one cycle every 0.5 seconds: half at half alpha, half opaque.
    while (true) {
      // Set the alpha to 0.5 (fade out)
      target.color = new Color(1f, 1f, 1f, 0.5f);

      yield return new WaitForSeconds(blinkDuration / 2);

      // Set the alpha to 1 (fade in)
      target.color = Vector4.one;

      yield return new WaitForSeconds(blinkDuration / 2);
    }
  }

}
