/*
 * Shows one direct child of this object at a time. setCurrentChildIndex stores the index and
 * activates only the matching child, Awake applies the index set in the inspector, and the random
 * and component helpers go through the same path.
 */
using System.Linq;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows exactly one of its direct children, in order. The index is unsigned.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        [SerializeField]
        private uint currentChildIndex;

        public uint CurrentChildIndex => currentChildIndex;

        /// <summary>
        /// Built anew from the transform on each read, in hierarchy order.
        /// </summary>
        public GameObject[] children => transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

        public GameObject CurrentChild => children[currentChildIndex];

        private void Awake()
        {
            setCurrentChildIndex((int)currentChildIndex);
        }

        /// <summary>
        /// Shows that child and hides the others.
        /// </summary>
        public void setCurrentChildIndex(int index)
        {
            GameObject[] all = children;
            currentChildIndex = (uint)index;
            for (int i = 0; i < all.Length; i++)
            {
                // An index that matches no child, such as one past the last, hides every child.
                all[i].SetActive(i == index);
            }
        }

        public int setRandomCurrentChildIndex()
        {
            // The int overload leaves out its upper bound, so with 4 children it returns 0 to 3.
            int index = Random.Range(0, children.Length);
            setCurrentChildIndex(index);
            return index;
        }

        public T GetCurrentSavedComponent<T>()
        {
            return CurrentChild.GetComponent<T>();
        }
    }
}
