/*
 * Lets a player type a number into a row of digit displays using a MathKeyboard. Each
 * ObjectSequence shows a digit through its child index, and NoValueIndex marks it empty. Presses
 * fill digits left to right from currentTypingIndex, and delete clears them backwards. After each
 * press, the Value property rebuilds the integer from the displays and stores it in value.
 */
using EduUtils.Visual;
using UnityEngine;
namespace MathUtil
{
    public class MathNumberTyper : MonoBehaviour
    {

        /// <summary>
        /// The keyboard that will be listened for input
        /// </summary>
        public MathKeyboard keyboard;

        public bool useBlinkers;

        /// <summary>
        /// This child index is treated as an empty digit. Value skips empty digits at the end and
        /// counts empty ones between digits as 0.
        /// </summary>
        public int NoValueIndex = 10;

        /// <summary>
        /// A little switch for enabling / disabling the keyboard during plays
        /// </summary>
        public bool canType = true;

        /// <summary>
        /// Holds the digits shown as text
        /// </summary>
        public ObjectSequence[] digits;

        /// <summary>
        /// Updates only when keys are pressed
        /// </summary>
        [SerializeField]
        [ReadOnly]
        protected int value;
        /// <summary>
        /// Reads the digits from last to first, skips empty trailing digits, and then weights each
        /// digit by 10 to the power of its distance from the last filled one. For example, [1, 2,
        /// empty] gives 2 + 1*10 = 12, and [1, empty, 3] gives 103.
        /// </summary>
        public int Value
        {
            get
            {
                int number = 0;
                int digitDeph = 0;
                bool hasValue = false ;
                for(int i = digits.Length - 1 ; i >= 0; i--)
                {
                    if(!hasValue)
                    {
                        if(digits[i].CurrentChildIndex == NoValueIndex)
                        {
                            continue;
                        }
                        else
                        {
                            hasValue = true;
                        }
                    }
                
                    // An empty digit between filled ones counts as 0.
                    int currentVal = (int) (digits[i].CurrentChildIndex == NoValueIndex ? 0 : digits[i].CurrentChildIndex);

                    
                    if(digitDeph > 0)
                    {
                        number += (currentVal) * Mathf.RoundToInt(Mathf.Pow(10, digitDeph));
                    }
                    else
                    {
                        number += currentVal;
                    }


                    digitDeph++;
                }

                return number;
            }


        }



        /// <summary>
        /// Index of the next digit to fill, which also equals the number of digits typed.
        /// </summary>
        int currentTypingIndex = 0;

        // Use this for initialization
        void Start()
        {
            if (keyboard != null)
            {
                // This is only a warning: the handler reacts only to NUMBER and DELETE, so other
                // keys have no effect.
                if (keyboard.DivideKey != null || keyboard.AddKey != null ||
                    keyboard.SubKey != null || keyboard.MultiplyKey != null)
                {
                    Debug.LogWarning("MathNumberTyper only supports numbers and delete, but the assigned keyboard has other keys," +
                                     " those will be ignored!");
                }

                keyboard.MathKeyPressed += Keyboard_MathKeyPressed;
            }

            showCarret();
        }


        /// <summary>
        /// Blanks every digit and restarts typing at the first one. The cached value field keeps
        /// its old number until the next key press.
        /// </summary>
        public void Clear()
        {
            for(int i = 0; i < digits.Length; i++)
            {
                digits[i].setCurrentChildIndex(NoValueIndex);
            }

            currentTypingIndex = 0;
        }




        void Keyboard_MathKeyPressed(MathKeyType keyType, int keyValue, GameObject key)
        {
            if (!canType)
            {
                return;
            }
            if (keyType == MathKeyType.NUMBER)
            {
                // Digits typed after the last display is filled are ignored.
                if (currentTypingIndex < digits.Length)
                {
                    digits[currentTypingIndex].setCurrentChildIndex(keyValue);
                    value = Value;

                    currentTypingIndex++;
                    showCarret();
                }
            }
            else if (keyType == MathKeyType.DELETE)
            {
                // Delete steps back first and then blanks that digit. With three displays full,
                // the index goes from 3 to 2 and clears the last digit. At index 0, it blanks the
                // first digit again.
                if (currentTypingIndex > 0)
                {
                    currentTypingIndex--;
                }
            
                digits[currentTypingIndex].setCurrentChildIndex(NoValueIndex);
                value = Value;
                showCarret();
            }

        }

        void showCarret()
        {
        }




    }

}
