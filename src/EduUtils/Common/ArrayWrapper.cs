/*
 * Serializable wrapper holding a single array of T in its Items field.
 */
using UnityEngine;

namespace EduUtils.Common
{
    [System.Serializable]
    public class ArrayWrapper<T>
    {
        [SerializeField] // NOTE: SERIALIZING THIS FIELD
        #pragma warning disable 0649
        public T[] Items;
        #pragma warning restore 0649
    }
}
