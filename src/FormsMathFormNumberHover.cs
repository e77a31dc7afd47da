/*
 * Marker over one editable digit. When switched on, HoverChangeColor starts an endless linear yoyo
 * fade of the sprite; when switched off, it kills the fade and restores opaque white.
 */
using UnityEngine;
using DG.Tweening;

public class FormsMathFormNumberHover : MonoBehaviour
{
    public SpriteRenderer hoverRenderer;
    public GameObject numberHovering;
    public bool canBeEdit = true;
    public int askedNumber;
    public Tween colorTween;

    public void HoverChangeColor(bool active)
    {
        if(active)
        {
            // The null check keeps a second loop from starting while one is already running.
            if(colorTween == null)
            {
                colorTween = hoverRenderer.DOFade(0.0f, 1.0f).SetEase(Ease.Linear).
                    SetLoops(-1, LoopType.Yoyo);
            }
        }
        else
        {
            if(colorTween != null)
            {
                colorTween.Kill();
                colorTween = null;
            }

            // Needed because killing the tween leaves the alpha wherever the fade stopped.
            hoverRenderer.color = Color.white;
        }
    }
}
