namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
    /// <summary>
    /// The page of an open book that an area lies on.
    /// </summary>
    public enum BookSide
    {
        LEFT,
        RIGHT
    }
}
