using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// A number shown on a gift: a toy count of the question or a total on an answer.
/// </summary>
public class GiftTypeNumber : MonoBehaviour
{
    [SerializeField] private ObjectSequenceNumberDisplay number;

    public void SetNumber(int value)
    {
        number.setNumber(value);
    }
}
