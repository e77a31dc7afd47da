using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// One digit slot of a division question: number shows currentNumber; a slot marked skip is
/// hidden.
/// </summary>
public class ImpartiriiNumber : MonoBehaviour
{
    public ObjectSequence number;

    [ReadOnly]
    public int currentNumber;

    public bool skip;
}
