/*
 * Answer slot that blinks its hover sprite while selected and shows a chosen digit through its
 * AppleNumber. It switches its sequence to child 1 to mark a wrong answer, and selecting or
 * deselecting resets that mark to child 0.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;


public class HorseHover : MonoBehaviour
{
    public ObjectSequence sequence;
    public AppleNumber number;
    public SpriteRenderer hoverRenderer;
    Tween hoverTween = null;
    [ReadOnly]
    public int hoverNumber;
    [ReadOnly]
    public int hoverUnitateNumber;
    public bool zecimala;
    public bool unitate;
    public HorseHover neighborHover;//daca eu sunt zecimala, neighbor sa fie unitate si invers

    public void DoFadeHover(bool active)
    {
        sequence.setCurrentChildIndex(0);
        if (active)
        {
            if (hoverTween == null)
            {
                hoverTween = hoverRenderer.DOFade(0, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }

        }
        else
        {
            if (hoverTween != null)
            {
                hoverTween.Kill(false);
                hoverTween = null;
                // Fades back to full alpha at the rate of the 0.5 s blink from full alpha, two
                // units per second: from alpha 0.4, the missing 0.6 takes 0.3 s.
                float fadeOut = 1.0f - hoverRenderer.color.a;
                hoverRenderer.DOFade(1, fadeOut / 2).SetEase(Ease.Linear);
            }
        }
    }

    public void SetNumber(int numberToSet)
    {
        DoFadeHover(false);
        hoverNumber = numberToSet;
        number.number.setCurrentChildIndex(numberToSet);
        number.gameObject.SetActive(true);
    }

    public void SetHoverBad()
    {
        sequence.setCurrentChildIndex(1);
    }
}
