namespace EduUtils.Interface.CapitolInterface
{
    /// <summary>
    /// What an element of the chapter map opens.
    /// </summary>
    public enum CapElementType
    {
        LESSON,
        GAME
    }
}
