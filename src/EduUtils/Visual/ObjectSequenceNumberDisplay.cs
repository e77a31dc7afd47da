using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows a whole number as digits, one digit sequence (children 0-9) a place, the most
    /// significant first. Places left of the number's first digit are hidden.
    /// </summary>
    public class ObjectSequenceNumberDisplay : MonoBehaviour
    {
        public ObjectSequence[] numbers;

        [SerializeField]
        private int number;

        public int currentNumber
        {
            get => number;
            set => setNumber(value);
        }

        private void Awake()
        {
            setNumber(number);
        }

        public void setNumber(int value)
        {
            number = value;
            int rest = value;
            for (int i = numbers.Length - 1; i >= 0; i--)
            {
                bool shown = i == numbers.Length - 1 || rest > 0;
                numbers[i].gameObject.SetActive(shown);
                numbers[i].setCurrentChildIndex(rest % 10);
                rest /= 10;
            }
        }
    }
}
