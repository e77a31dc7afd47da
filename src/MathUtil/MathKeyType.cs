namespace MathUtil
{
    /// <summary>
    /// The key a MathKeyboard reports. The values 0 to 5 are the positions of the special keys in
    /// MathKeyboard, so their order must stay the same; NUMBER lies outside them.
    /// </summary>
    public enum MathKeyType
    {
        DELETE,
        ADD,
        SUB,
        MULTIPLY,
        DIVIDE,
        EQUAL,
        NUMBER
    }
}
