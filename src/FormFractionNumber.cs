using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;

public class FormFractionNumber : MonoBehaviour
{
    public ObjectSequence numberSeqeunce;
    public ObjectSequence oneDigit;
    public ObjectSequence[] twoDigit;
    public GameObject oneDigitHover;
    public GameObject[] twoDigitHover;

    [ReadOnly]
    public int number;

    Tween hover;
    List<Tween> hovers = new List<Tween>();

    /// <summary>
    /// Single digits use frame 0 with one sprite. Two digits use frame 1, with one sprite per
    /// digit, most significant first.
    /// </summary>
    public void SetNumber(int NumberToSet)
    {
        string numberString = NumberToSet.ToString();
        if (numberString.Length == 1)
        {
            number = NumberToSet;
            numberSeqeunce.setCurrentChildIndex(0);
            oneDigit.setCurrentChildIndex(NumberToSet);
        }
        if (numberString.Length == 2)
        {
            number = NumberToSet; // HoverActive reads it to pick the one- or two-digit hover
            numberSeqeunce.setCurrentChildIndex(1);
            char[] digits = numberString.ToCharArray();
            for (int i = 0; i < digits.Length; i++)
            {
                int digit = int.Parse(digits[i].ToString());
                twoDigit[i].setCurrentChildIndex(digit);
            }
        }
    }

    /// <summary>
    /// Yoyo-loops the alpha between 1 and 0 while active. When inactive it kills the loop and fades
    /// back to opaque over one second. The one-digit tween is kept in hover and the two-digit ones in
    /// hovers, so a repeated activate does not start a second one.
    /// </summary>
    public void HoverActive(bool active)
    {
        string numberString = number.ToString();
        if (numberString.Length == 1)
        {
            if (active)
            {
                if (hover == null)
                {
                    hover = oneDigitHover.GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                }
            }
            else
            {
                if (hover != null)
                    hover.Kill();
                hover = null;
                oneDigitHover.GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);
            }
        }
        if (numberString.Length == 2)
        {
            for (int i = 0; i < twoDigitHover.Length; i++)
            {
                if (active)
                {
                    // A digit without its tween gets one, kept apart from hover so that the one-digit
                    // pulse still starts after a two-digit one.
                    if (hovers.Count <= i)
                    {
                        hovers.Add(twoDigitHover[i].GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo));
                    }
                }
                else
                {
                    if (hovers.Count > i)
                        hovers[i].Kill();
                    // Cleared once every digit's tween is killed.
                    if (i == twoDigitHover.Length - 1)
                        hovers.Clear();
                    twoDigitHover[i].GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);
                }
            }
        }
    }
}
