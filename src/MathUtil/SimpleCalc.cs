using System;
using UnityEngine;

namespace MathUtil
{
    /// <summary>
    /// Two terms and an operation, written like 6 x 3 = 18.
    /// </summary>
    [Serializable]
    public class SimpleCalc
    {
        [SerializeField]
        private int firstTerm;

        [SerializeField]
        private int secondTerm;

        [SerializeField]
        private MathOperation mathOperation;

        public int FirstTerm { get { return firstTerm; } }

        public int SecondTerm { get { return secondTerm; } }

        public MathOperation operation { get { return mathOperation; } }

        /// <summary>
        /// Makes the calc and tells whether a pupil can solve it: a subtraction must not go below
        /// zero and a division must come out whole.
        /// </summary>
        public static bool Create(int firstTerm, int secondTerm, MathOperation operation, out SimpleCalc calc)
        {
            calc = new SimpleCalc { firstTerm = firstTerm, secondTerm = secondTerm, mathOperation = operation };
            switch (operation)
            {
                case MathOperation.SUBTRACTION:
                    return firstTerm >= secondTerm;
                case MathOperation.DIVISION:
                    return secondTerm != 0 && firstTerm % secondTerm == 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// A division gives the whole quotient.
        /// </summary>
        public int getResult()
        {
            switch (mathOperation)
            {
                case MathOperation.ADDITION:
                    return firstTerm + secondTerm;
                case MathOperation.SUBTRACTION:
                    return firstTerm - secondTerm;
                case MathOperation.MULTIPLICATION:
                    return firstTerm * secondTerm;
                default:
                    return firstTerm / secondTerm;
            }
        }

        public override string ToString()
        {
            string sign = mathOperation == MathOperation.ADDITION ? "+"
                : mathOperation == MathOperation.SUBTRACTION ? "-"
                : mathOperation == MathOperation.MULTIPLICATION ? "x" : ":";
            return firstTerm + " " + sign + " " + secondTerm + " = " + getResult();
        }
    }
}
