/*
 * Reports presses on an on-screen math keyboard through MathKeyPressed. Start attaches mouse
 * listeners to the digit keys and to the assigned special keys. A digit's value is its position in
 * numberKeys, and a special key's type is its position in specialKeys cast to MathKeyType.
 */
using System;
using EduUtils.Events;

using UnityEngine;
namespace MathUtil
{
    public class MathKeyboard : MonoBehaviour
    {

        public GameObject[] numberKeys;
        public GameObject AddKey;
        public GameObject SubKey;
        public GameObject MultiplyKey;
        public GameObject DivideKey;
        public GameObject DeleteKey;
        public GameObject EqualKey;

        private GameObject[] specialKeys;

        public delegate void MathKeyDelegate(MathKeyType keyType, int keyValue, GameObject key);
        public event MathKeyDelegate MathKeyPressed;


        // Use this for initialization
        void Start()
        {
            // SpecialKeyClick casts an index in this array to MathKeyType, so this order must
            // match the enum's values, from DeleteKey at 0 to EqualKey at 5.
            specialKeys = new GameObject[] { DeleteKey, AddKey, SubKey, MultiplyKey, DivideKey, EqualKey };
            foreach (GameObject specialKey in specialKeys)
            {
                // Unassigned keys get no listener but keep their slot, so the indices of the other
                // keys do not shift.
                if (specialKey != null)
                {
                    (specialKey.GetOrAddComponent<MouseEventSystem>()).MouseEvent += SpecialKeyClick;
                }
            }

            foreach (GameObject numbeKey in numberKeys)
            {
                (numbeKey.GetOrAddComponent<MouseEventSystem>()).MouseEvent += doNumberClick;
            }

        }


        void doNumberClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                // The key at numberKeys[3] reports 3.
                int numberValue = Array.IndexOf(numberKeys, target);
                if (MathKeyPressed != null)
                {
                    MathKeyPressed(MathKeyType.NUMBER, numberValue, target);
                }
            }
        }

        void SpecialKeyClick(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                MathKeyType keyType = (MathKeyType)Array.IndexOf(specialKeys, target);
                if (MathKeyPressed != null)
                {
                    // Non-digit keys report -1 as their value.
                    MathKeyPressed(keyType, -1, target);
                }
            }

        }


    }
}
