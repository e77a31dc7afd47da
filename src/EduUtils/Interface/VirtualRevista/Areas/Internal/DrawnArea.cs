namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
    /// <summary>
    /// An area drawn on a page of the virtual book.
    /// </summary>
    public class DrawnArea
    {
        public DrawnArea(BookSide side)
        {
            Side = side;
        }

        public BookSide Side { get; }
    }
}
