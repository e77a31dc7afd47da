/*
 * Fades a row of sprites in step by step and signals once the last one is opaque. Each ShowShape
 * call raises the current sprite's alpha by fadeIndex, moving on when a step would pass 1, and
 * every finished fade runs CheckIglooShapes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Igloo : MonoBehaviour
{
    [Range(0,1)]
    public float fadeIndex = 0.25f;
    public SpriteRenderer[] shapeRenders;
    public int shapeIndex;
    private bool done;

    public event UnityAction GameDone;
    



    public void ShowShape()
    {
        
        var alpha =  GetFadeIndex(shapeIndex);
        // With fadeIndex 0.25 from alpha 0, four calls reach 1; the fifth gives 1.25 and moves to
        // the next sprite.
        if (alpha>1)
        {
            shapeIndex ++;
            ShowShape();
            return;
        }

        shapeRenders[shapeIndex].DOFade(alpha, .5f).SetEase(Ease.Linear).OnComplete(CheckIglooShapes);
    }

    void CheckIglooShapes()
    {
        if (shapeIndex >= shapeRenders.Length-1 && GetFadeIndex(shapeIndex) > 1 && !done  )
        {
            done = true;
            DOTween.KillAll();
            GameDone?.Invoke();
        }
    }



    public float GetFadeIndex(int shapeIndex)
    {
        return shapeRenders[shapeIndex].color.a + fadeIndex;
    }
}
