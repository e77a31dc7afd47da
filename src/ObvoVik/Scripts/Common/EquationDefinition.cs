using System;

namespace ObvoVik.Scripts.Common
{
    /// <summary>
    /// Two equations and their results.
    /// </summary>
    [Serializable]
    public class EquationDefinition
    {
        public string leftEquation;
        public string rightEquation;
        public int leftEquationResult;
        public int rightEquationResult;
    }
}
