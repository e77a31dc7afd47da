/*
 * Drives one question frame. Init takes the ball set's visible count as the answer, selects that
 * number's sprite and pulses the frame. End fades the number in and the frame out, and ResetFrame
 * hides the number and restores the frame.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class FrameController : MonoBehaviour
{
    public BallSet ballSet;
    public SpriteRenderer gameObjectRenderer;
    public ObjectSequence numberSequence;
    [ReadOnly]
    public int numberAsked;
    Tween colorTween;

    private void ChangeColor(bool changeColor)
    {
        if (changeColor)
        {
            // Loops forever, fading between the current alpha and 0 each second, until End kills
            // it.
            colorTween = gameObjectRenderer.DOFade(0, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
        if (!changeColor)
        {
            colorTween.Kill();
            gameObjectRenderer.DOFade(0, 0.5f).SetEase(Ease.Linear);
        }
    }

    public void Init()
    {
        numberAsked = ballSet.currentBalls;
        numberSequence.setCurrentChildIndex(numberAsked);
        ChangeColor(true);

    }

    public void End()
    {
        numberSequence.GetCurrentSavedComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear);
        ChangeColor(false);

    }

    public void ResetFrame()
    {
        numberSequence.GetCurrentSavedComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        gameObjectRenderer.color = Color.white;
    }
}
