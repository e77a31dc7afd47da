using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace ObvoVik.Scripts.Common
{
    /// <summary>
    /// Makes pairs of equations on the order of operations: the same three terms and two signs,
    /// once as written, where x and : go first, and once with brackets that change the order, e.g.
    /// 2 + 3 x 4 = 14 and (2 + 3) x 4 = 20, or 12 : 2 + 4 = 10 and 12 : (2 + 4) = 2. Every step is
    /// a whole number of 0 or more, and the two results differ and lie from 1 to 99, so two apples
    /// can show them.
    /// </summary>
    [Serializable]
    public class MathEquation
    {
        public int minTerm = 1;
        public int maxTerm = 10;

        private readonly List<EquationDefinition> equations = new List<EquationDefinition>();

        /// <summary>
        /// Lists every pair that terms from minTerm to maxTerm allow.
        /// </summary>
        public void Configure()
        {
            equations.Clear();
            for (int a = minTerm; a <= maxTerm; a++)
            {
                for (int b = minTerm; b <= maxTerm; b++)
                {
                    for (int c = minTerm; c <= maxTerm; c++)
                    {
                        foreach (char add in "+-")
                        {
                            foreach (char multiply in "x:")
                            {
                                // a + b x c against (a + b) x c.
                                TryAdd($"{a} {add} {b} {multiply} {c}", Apply(a, add, Apply(b, multiply, c)),
                                    $"({a} {add} {b}) {multiply} {c}", Apply(Apply(a, add, b), multiply, c));
                                // a x b + c against a x (b + c).
                                TryAdd($"{a} {multiply} {b} {add} {c}", Apply(Apply(a, multiply, b), add, c),
                                    $"{a} {multiply} ({b} {add} {c})", Apply(a, multiply, Apply(b, add, c)));
                            }
                        }
                    }
                }
            }
        }

        public EquationDefinition GetRandomEquations()
        {
            return equations[Random.Range(0, equations.Count)];
        }

        private void TryAdd(string left, int? leftResult, string right, int? rightResult)
        {
            if (leftResult >= 1 && leftResult <= 99 && rightResult >= 1 && rightResult <= 99 && leftResult != rightResult)
            {
                equations.Add(new EquationDefinition
                {
                    leftEquation = left,
                    rightEquation = right,
                    leftEquationResult = leftResult.Value,
                    rightEquationResult = rightResult.Value
                });
            }
        }

        /// <summary>
        /// Null when a term is null, a difference is negative or a division is not whole.
        /// </summary>
        private static int? Apply(int? x, char sign, int? y)
        {
            if (x == null || y == null)
            {
                return null;
            }
            switch (sign)
            {
                case '+':
                    return x + y;
                case '-':
                    return x >= y ? x - y : null;
                case 'x':
                    return x * y;
                default:
                    return y != 0 && x % y == 0 ? x / y : null;
            }
        }
    }
}
