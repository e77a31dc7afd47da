/*
 * Draws a random number and splits it into whole shares by the given percentages, returning the
 * number, the shares and the percentages.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class NumberAllocator : MonoBehaviour
{
    #region methods

    public static (int, int[], int[]) GenerateAndAllocateNumbers(int min, int max, params int[] percentages)
    {
        // Range with int arguments excludes its upper bound, so max + 1 makes max reachable.
        var generatedNumber = UnityEngine.Random.Range(min, max + 1);
        int[] allocatedSlots = new int[percentages.Length];

        for (int i = 0; i < percentages.Length; i++)
            // Whole-number arithmetic, so 13% of 900 is exactly 117.
            allocatedSlots[i] = generatedNumber * percentages[i] / 100;

        return (generatedNumber, allocatedSlots, percentages);
    }

    #endregion
}
