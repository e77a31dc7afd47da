/*
 * Static helpers for shuffling, comparing, printing and combining arrays and lists. The shuffle
 * methods record each chosen swap partner in the shared static lastOrder. The SameOrder variants
 * replay those swaps, so a second collection of equal length ends up permuted exactly like the
 * first. That pairing needs a plain shuffle to run first, and any later shuffle overwrites the
 * record, which is one field shared by arrays, lists and all element types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace EduUtils.Common
{
    public class ArrayUtils
    {
        /// <summary>
        /// Swap partner chosen at each position in the latest shuffle; null until the first
        /// shuffle.
        /// </summary>
        public static int[] lastOrder;
        
        public static void randomize<T>(ref T[] arrToRandomize) //Must be called earlier than randomizeSameOrder
        {
            lastOrder = new int[arrToRandomize.Length];
            
            for (int i = 0; i < arrToRandomize.Length; i++)
            {
                T temp = arrToRandomize[i];
                // Each position swaps with a random index anywhere in the array, including
                // positions already visited; Unity's integer Range excludes the upper bound.
                int randomIndex = Random.Range(0, arrToRandomize.Length);
                
                // Replaying these indices in order reproduces the permutation. Example: draws 2,
                // 0, 2 on [a,b,c] give [c,b,a], then [b,c,a], then [b,c,a].
                lastOrder[i] = randomIndex;
                
                arrToRandomize[i] = arrToRandomize[randomIndex];
                arrToRandomize[randomIndex] = temp;
            }
        }
        
        /// <summary>
        /// List counterpart of randomize; it writes the same shared lastOrder.
        /// </summary>
        public static void randomizeList<T>(ref List<T> listToRandomize) //Must be called earlier than randomizeListSameOrder
        {
            lastOrder = new int[listToRandomize.Count];
            
            for (int i = 0; i < listToRandomize.Count; i++)
            {
                T temp = listToRandomize[i];
                int randomIndex = Random.Range(0, listToRandomize.Count);
                
                lastOrder[i] = randomIndex;
                
                listToRandomize[i] = listToRandomize[randomIndex];
                listToRandomize[randomIndex] = temp;
            }
        }
        
        /// <summary>
        /// Replays the recorded swaps in the same sequence and leaves lastOrder's values unchanged,
        /// so one shuffle can be mirrored onto several arrays; a length mismatch throws before
        /// anything moves.
        /// </summary>
        public static void randomizeSameOrder<T>(ref T[] arrToRandomize)
        {
            // Either shuffle sets lastOrder, so replaying onto an array after a list shuffle is
            // accepted when the lengths match.
            if (lastOrder == null)
            {
                throw new Exception("You need to use randomize first to use randomizeSameOrder!");
            }

            if (lastOrder.Length != arrToRandomize.Length)
            {
                throw new Exception("The given array needs to be same length as previously randomized array!");
            }
            
            for (int i = 0; i < arrToRandomize.Length; i++)
            {
                T temp = arrToRandomize[i];
                int randomIndex = lastOrder[i];

                lastOrder[i] = randomIndex;

                arrToRandomize[i] = arrToRandomize[randomIndex];
                arrToRandomize[randomIndex] = temp;
            }
        }
        
        /// <summary>
        /// List counterpart of randomizeSameOrder, with the same length check and the same shared
        /// record.
        /// </summary>
        public static void randomizeListSameOrder<T>(ref List<T> listToRandomize)
        {
            if (lastOrder == null)
            {
                throw new Exception("You need to use randomize first to use randomizeListSameOrder!");
            }

            if (lastOrder.Length != listToRandomize.Count)
            {
                throw new Exception("The given list needs to be same length as previously randomized list!");
            }
            
            for (int i = 0; i < listToRandomize.Count; i++)
            {
                T temp = listToRandomize[i];
                int randomIndex = lastOrder[i];

                lastOrder[i] = randomIndex;

                listToRandomize[i] = listToRandomize[randomIndex];
                listToRandomize[randomIndex] = temp;
            }
        }

        public static void printArray<T>(T[] arrToPrint)
        {
            UnityEngine.Debug.Log(ArrayToString(arrToPrint));
        }

        public static void printList<T>(List<T> arrToPrint)
        {
            UnityEngine.Debug.Log(ArrayToString(arrToPrint.ToArray()));
        }

        /// <summary>
        /// Equal lengths plus every element of array1 found somewhere in array2; counts are not
        /// compared, so [a,a,b] and [a,b,b] compare equal.
        /// </summary>
        public static bool compareArrays<T>(T[] array1, T[] array2)
        {
            if (array1.Length != array2.Length)
            {
                return false;
            }

            for (var i = 0; i < array1.Length; i++)
            {
                if (Array.IndexOf(array2, array1[i]) == -1)
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Position-by-position comparison with the default equality comparer, so order matters.
        /// </summary>
        public static bool compareOrderedArrays<T>(T[] array1, T[] array2)
        {
            if (array1.Length != array2.Length)
            {
                return false;
            }

            for (var i = 0; i < array1.Length; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(array1[i], array2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps array1's order and its duplicates: [a,a,b] against [a] yields [a,a].
        /// </summary>
        public static List<T> getCommonElements<T>(T[] array1, T[] array2)
        {
            List<T> ret = new List<T>();
            
            for (var i = 0; i < array1.Length; i++)
            {
                if (Array.IndexOf(array2, array1[i]) != -1)
                {
                    ret.Add(array1[i]);
                }
            }

            return ret;
        }
        
        public static string ArrayToString<T>(T[] array) {
            return ArrayToString(array, ",");
        }

        /// <summary>
        /// Calls ToString on each element, so a null reference element throws; an empty array gives
        /// an empty string.
        /// </summary>
        public static string ArrayToString<T>(T[] array, string separator)
        {
            String[] arrForStr = new string[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                arrForStr[i] = array[i].ToString();
            }

            return String.Join(separator, arrForStr);
        }

        /// <summary>
        /// Compares each pair once, since j starts past i, and returns at the first equal pair;
        /// empty and single-element arrays give false.
        /// </summary>
        public static bool hasDuplicates<T>(T[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                for (int j = i + 1; j < array.Length; j++)
                {
                    if (i != j && EqualityComparer<T>.Default.Equals(array[i], array[j]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a new array holding array1's elements followed by array2's; both inputs are left
        /// unchanged.
        /// </summary>
        public static T[] Concat<T>(T[] array1, T[] array2)
        {
            List<T> ret = new List<T>();
            ret.AddRange(array1);
            ret.AddRange(array2);

            return ret.ToArray();
        }
    }
}
