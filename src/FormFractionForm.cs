/*
 * Fills a random number of a shape's pieces and reports the filled count and the piece count as a
 * fraction's numerator and denominator.
 */
using EduUtils.Visual;
using UnityEngine;

public class FormFractionForm : MonoBehaviour
{
    public ObjectSequence[] formPiece;

    [ReadOnly]
    public int numarator;
    [ReadOnly]
    public int numitor;

    public int SetNumaratorForm()
    {
        // The integer maximum is exclusive, so at least one piece is filled and one left empty;
        // for example, 5 pieces gives 1 to 4.
        numarator = Random.Range(1, formPiece.Length);
        for (int i = 0; i < numarator; i++)
        {
            formPiece[i].setCurrentChildIndex(1);
        }
        return numarator;
    }
    public int SetNumitorForm()
    {
        numitor = formPiece.Length;
        return numitor;
    }

    public void ResetForm()
    {
        for (int i = 0; i < formPiece.Length; i++)
        {
            formPiece[i].setCurrentChildIndex(0);
        }
        numarator = 0;
    }
}
