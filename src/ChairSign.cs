/*
 * A sign display that records the value it shows and can swap itself for a linked chair object.
 */
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.UI;

public class ChairSign : MonoBehaviour
{
    #region field
    public ObjectSequence sign;
    public ChairSign chair;

    public int minRange;
    public int maxRange;

    public bool haveChair;
    [ReadOnly] public int number;
    #endregion

    #region method

    public void SetSign(int index)
    {
        sign.setCurrentChildIndex(index);
        number = index;
    }

    /// <summary>
    /// In both cases the chair's own sign stays hidden; true shows the chair in place of this sign,
    /// and false restores the sign.
    /// </summary>
    public void SetChair(bool active)
    {
        if (active)
        {
            gameObject.SetActive(false);
            chair.gameObject.SetActive(true);
            chair.sign.gameObject.SetActive(false);
        }

        else
        {
            gameObject.SetActive(true);
            chair.gameObject.SetActive(false);
            chair.sign.gameObject.SetActive(false);
        }
    }

    #endregion



}
