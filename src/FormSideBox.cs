/*
 * Derives a side count from a sequence's current child index and holds a flag that marks the box
 * as wrongly chosen.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using TMPro;
using UnityEngine;

public class FormSideBox : MonoBehaviour {
    public ObjectSequence sideNumberSequence;

    [ReadOnly]
    public int sideNumber;
    [ReadOnly]
    public bool bad;
    public void Init() {
        int childIndex = (int)sideNumberSequence.CurrentChildIndex;
        // Indices 0 to 3 give 3 to 6 sides; any other index keeps the previous value.
        if(childIndex == 0) {
            sideNumber = 3;
        } else if(childIndex == 1) {
            sideNumber = 4;
        } else if(childIndex == 2) {
            sideNumber = 5;
        } else if(childIndex == 3) {
            sideNumber = 6;
        }
    }
}
