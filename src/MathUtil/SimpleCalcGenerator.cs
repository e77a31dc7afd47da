using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MathUtil
{
    /// <summary>
    /// Makes calcs of the enabled operations with terms in their ranges. Call Configure after
    /// changing the settings.
    /// </summary>
    public class SimpleCalcGenerator : MonoBehaviour
    {
        /// <summary>
        /// Whole numbers from min up to max, max left out, as Random.Range draws them.
        /// </summary>
        [Serializable]
        public struct NumberRange
        {
            public int min;
            public int max;

            public NumberRange(int min, int max)
            {
                this.min = min;
                this.max = max;
            }
        }

        public bool useAddition = true;
        public bool useSubstraction;
        public bool useMultiplication;
        public bool useDivision;

        public NumberRange firstTermRange = new NumberRange(1, 10);
        public NumberRange secondTermRange = new NumberRange(1, 10);

        private readonly List<MathOperation> operations = new List<MathOperation>();

        private SimpleCalc lastCalc;

        /// <summary>
        /// Takes in the enabled operations.
        /// </summary>
        public void Configure()
        {
            operations.Clear();
            if (useAddition)
            {
                operations.Add(MathOperation.ADDITION);
            }
            if (useSubstraction)
            {
                operations.Add(MathOperation.SUBTRACTION);
            }
            if (useMultiplication)
            {
                operations.Add(MathOperation.MULTIPLICATION);
            }
            if (useDivision)
            {
                operations.Add(MathOperation.DIVISION);
            }
        }

        /// <summary>
        /// Draws one of the enabled operations, then terms in their ranges until the calc is one
        /// that SimpleCalc.Create accepts: a subtraction is not negative, a division comes out
        /// whole. With differentFromLast, the calc is never the same as the one made before it.
        /// </summary>
        public SimpleCalc GenerateCalc(bool differentFromLast)
        {
            SimpleCalc calc;
            do
            {
                calc = DrawCalc();
            }
            while (differentFromLast && lastCalc != null && calc.FirstTerm == lastCalc.FirstTerm &&
                   calc.SecondTerm == lastCalc.SecondTerm && calc.operation == lastCalc.operation);

            lastCalc = calc;
            return calc;
        }

        private SimpleCalc DrawCalc()
        {
            MathOperation operation = operations[Random.Range(0, operations.Count)];
            int first;
            int second;
            SimpleCalc calc;
            do
            {
                first = Random.Range(firstTermRange.min, firstTermRange.max);
                second = Random.Range(secondTermRange.min, secondTermRange.max);
            }
            while (!SimpleCalc.Create(first, second, operation, out calc));

            return calc;
        }
    }
}
