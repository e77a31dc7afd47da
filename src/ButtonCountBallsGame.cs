/*
 * Holds a number button's value, copied from its sequence's current child index when Init runs.
 */
using UnityEngine;
using EduUtils.Visual;

public class ButtonCountBallsGame : MonoBehaviour
{    
    public ObjectSequence numberSequence;
    [ReadOnly]
    public int buttonNumber;
    
    public void Init()
    {
        buttonNumber = (int)numberSequence.CurrentChildIndex;
    }

}
