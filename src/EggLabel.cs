/*
 * Holds the number a label stands for; EggGameManager reads it to size each egg question.
 */
using UnityEngine;

public class EggLabel : MonoBehaviour
{
    public int number;
}
