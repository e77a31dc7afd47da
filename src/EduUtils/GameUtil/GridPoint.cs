namespace EduUtils.GameUtil
{
    /// <summary>
    /// A cell of a grid by its row and column; two points are equal when both match.
    /// </summary>
    public class GridPoint
    {
        private readonly int row;
        private readonly int col;

        public GridPoint(int row, int col)
        {
            this.row = row;
            this.col = col;
        }

        public static bool operator ==(GridPoint a, GridPoint b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return a.row == b.row && a.col == b.col;
        }

        public static bool operator !=(GridPoint a, GridPoint b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is GridPoint other && this == other;
        }

        public override int GetHashCode()
        {
            return row * 31 + col;
        }
    }
}
