namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// A point in a two-dimensional grid, such as a well's column (X) and row (Y).
    /// </summary>
    public struct Point2D
    {
        public Point2D(int x, int y)
            : this()
        {
            X = x;
            Y = y;
        }

        public int X { get; private set; }

        public int Y { get; private set; }
    }
}
