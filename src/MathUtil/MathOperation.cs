namespace MathUtil
{
    /// <summary>
    /// The four operations of a SimpleCalc.
    /// </summary>
    public enum MathOperation
    {
        ADDITION,
        SUBTRACTION,
        MULTIPLICATION,
        DIVISION
    }
}
