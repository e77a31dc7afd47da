using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// One digit slot: number shows currentNumber. skip marks an answer slot that the result does not
/// reach.
/// </summary>
public class AppleNumber : MonoBehaviour
{
    public ObjectSequence number;
    public int minNumber = 0;
    public int maxNumber = 9;

    [ReadOnly]
    public int currentNumber;

    public bool skip;

    /// <summary>
    /// Draws currentNumber from min to max, both included, and shows it.
    /// </summary>
    public void PutNumber(int min, int max)
    {
        currentNumber = Random.Range(min, max + 1);
        number.setCurrentChildIndex(currentNumber);
    }
}
