using UnityEngine;

public class DivisionTable : MonoBehaviour
{
    // Method to divide and return the quotient
    public int Divide(int dividend, int divisor)
    {
        // Checked ahead of time so the failure comes with a clear message.
        if (divisor == 0)
        {
            throw new System.DivideByZeroException("Divisor cannot be zero.");
        }
        return dividend / divisor;
    }

    // Method to divide and return both quotient and remainder
    public (int quotient, int remainder) DivideWithRemainder(int dividend, int divisor)
    {
        if (divisor == 0)
        {
            throw new System.DivideByZeroException("Divisor cannot be zero.");
        }
        int quotient = dividend / divisor;
        // C# rounds toward zero, so a negative dividend gives a negative remainder: -7 by 2 gives
        // -3 with remainder -1.
        int remainder = dividend % divisor;
        return (quotient, remainder);
    }
}
