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
    /// <summary>
    /// Maps the shown child index 0..3 to 3..6 sides; any other index leaves sideNumber unchanged.
    /// </summary>
    public void Init() {
        int x = (int)sideNumberSequence.CurrentChildIndex;
        if(x == 0) {
            sideNumber = 3;
        } else if(x == 1) {
            sideNumber = 4;
        } else if(x == 2) {
            sideNumber = 5;
        } else if(x == 3) {
            sideNumber = 6;
        }
    }
}
