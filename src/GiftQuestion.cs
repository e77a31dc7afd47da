using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks for the total of the toys: each toy type gets a count from minNumber to maxNumber, shown
/// on its number, and goodTotal is their sum.
/// </summary>
public class GiftQuestion : MonoBehaviour
{
    public GiftTypeNumber[] typeNumbers;
    public int minNumber = 1;
    public int maxNumber = 9;

    [ReadOnly]
    public int goodTotal;

    /// <summary>
    /// The wrong totals made so far, in order.
    /// </summary>
    [ReadOnly]
    public List<int> badTotalList = new List<int>();

    void Start()
    {
        foreach (GiftTypeNumber typeNumber in typeNumbers)
        {
            int count = Random.Range(minNumber, maxNumber + 1);
            typeNumber.SetNumber(count);
            goodTotal += count;
        }
    }

    /// <summary>
    /// Adds a wrong total: at most 5 away from goodTotal, above 0, and different from goodTotal
    /// and from the wrong totals before it.
    /// </summary>
    public void BadQuestion()
    {
        int total;
        do
        {
            total = goodTotal + Random.Range(-5, 6);
        }
        while (total <= 0 || total == goodTotal || badTotalList.Contains(total));

        badTotalList.Add(total);
    }
}
