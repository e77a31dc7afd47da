/*
 * Builds a shape from pieces, where sequence child 1 marks a filled piece and the filled count is
 * the numerator, and shows both numerator and denominator through number displays.
 */
using EduUtils.Visual;
using UnityEngine;

public class FormCompareFractionForm : MonoBehaviour
{
    public ObjectSequence[] formPiece;

    public FormCompareFractionNumber numaratorScript;
    public FormCompareFractionNumber numitorScript;

    [ReadOnly]
    public int numarator;

    /* semnIndex = 0 => > 
     * semnIndex = 1 => < 
     * semnIndex = 2 => = */
    public int SetNumaratorLockForm(int semnIndex)
    {
        if (semnIndex == 0)
        {
            // Random.Range with integer bounds excludes its maximum. With n pieces, sign 0 picks 2
            // to n-1, sign 1 picks 1 to n-2, and sign 2 picks 1 to n-1; for example, 4 pieces with
            // ">" gives 2 or 3. Any other semnIndex keeps the previous numarator.
            numarator = Random.Range(2, formPiece.Length);
        }
        else if (semnIndex == 1)
        {
            numarator = Random.Range(1, formPiece.Length - 1);
        }
        else if (semnIndex == 2)
        {
            numarator = Random.Range(1, formPiece.Length);
        }

        // Only the first numarator pieces are filled; no piece is cleared here.
        for (int i = 0; i < numarator; i++)
        {
            formPiece[i].setCurrentChildIndex(1);
        }

        numaratorScript.SetNumber(numarator);

        return numarator;
    }
    public int SetNumaratorOnClick()
    {
        numarator = 0;
        // Filled pieces are counted wherever they sit, so the numerator follows the player's
        // clicks, and its display is hidden at zero.
        for (int i = 0; i < formPiece.Length; i++)
        {
            if (formPiece[i].CurrentChildIndex == 1)
            {
                numarator++;
            }
        }
        if (numarator == 0)
        {
            numaratorScript.gameObject.SetActive(false);
        }
        else
        {
            numaratorScript.gameObject.SetActive(true);
        }
        numaratorScript.SetNumber(numarator);

        return numarator;
    }
    public void SetNumitor()
    {
        numitorScript.SetNumber(formPiece.Length);

    }

    /// <summary>
    /// The active flag sets only the numerator display's visibility; both numbers and all pieces
    /// are cleared.
    /// </summary>
    public void ResetForm(bool active)
    {
        numaratorScript.gameObject.SetActive(active);
        numaratorScript.SetNumber(0);
        numitorScript.SetNumber(0);
        for (int i = 0; i < formPiece.Length; i++)
        {
            formPiece[i].setCurrentChildIndex(0);
        }
        numarator = 0;
    }
}
