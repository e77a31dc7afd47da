/*
 * Shows an integer as sprite digits: numberSeqeunce switches between a one-digit and a two-digit
 * layout, and each digit sequence shows the child for its digit. The other two methods fade the
 * sprites or restore their colour.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class FormCompareFractionNumber : MonoBehaviour
{

    public ObjectSequence numberSeqeunce;
    public ObjectSequence oneDigit;
    public ObjectSequence[] twoDigit;

    [ReadOnly]
    public int number;


    public void SetNumber(int NumberToSet)
    {

        string nr = NumberToSet.ToString();

        // A string of three or more characters matches neither branch and leaves the display
        // unchanged.
        if (nr.Length == 1)
        {
            numberSeqeunce.setCurrentChildIndex(0);
            oneDigit.setCurrentChildIndex(NumberToSet);

        }


        if (nr.Length == 2)
        {
            numberSeqeunce.setCurrentChildIndex(1);

            // Example: 47 picks layout 1, then twoDigit[0] shows 4 and twoDigit[1] shows 7.
            char [] chars =  nr.ToCharArray();
            for (int  i = 0;  i < chars.Length;  i++)
            {
                int digit = int.Parse(chars[i].ToString());
                twoDigit[i].setCurrentChildIndex(digit);
            }

        }

        

    }

    public void DoFadeBadButton(float alfa)
    {
        // Tweens every child sprite's alpha to alfa over 1 s; ResetButton's white restores full
        // alpha.
        var childrens = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach( var child in childrens)
        {
            child.DOFade(alfa, 1).SetEase(Ease.Linear);
        }
           
        
    }

    public void ResetButton()
    {
        var childrens = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer child in childrens)
        {
            child.color = Color.white;
        }
    }

}
