/*
 * Holds a clickable chair's or button's number display and its role flags, and enlarges it to 1.5
 * times while it is picked.
 */
using EduUtils.Visual;
using UnityEngine;

public class ChairButtonController : MonoBehaviour
{
    #region field
    public ObjectSequence number;
    public bool chair;
    public bool button;

    #endregion

    #region method
    public void Hover(bool active)
    {
        if (active)
            gameObject.transform.localScale = Vector3.one * 1.5f;

        else
            gameObject.transform.localScale = Vector3.one;

    }
    #endregion
}
