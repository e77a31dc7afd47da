/*
 * Serializable wrapper around one flat array of T whose size is fixed at construction, with an
 * indexer and non-generic enumeration. Reading an out-of-range index rethrows with the index
 * appended to the message. Writing out of range throws the runtime's exception unchanged.
 * Enumeration goes through the indexer in index order.
 */
using System;
using System.Collections;
using UnityEngine;

namespace EduUtils.Common
{
    [Serializable]
    public class MultiDimensionalArray <T> : IEnumerable
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public int Length
        {
            get
            {
                return elements.Length;
            }
        }

        public T this[int index]
        {
            get
            {
                try
                {
                    return elements[index];
                }
                catch(IndexOutOfRangeException e)
                {
                    throw new IndexOutOfRangeException (e.Message + "(" + index + ")");
                }
            }
            set
            {
                elements[index] = value;
            }
        }

        public IEnumerator GetEnumerator()
        {
            for(int j=0 ; j<Length ; j++)
            {
                yield return this[j];
            }
        }
    }
}
