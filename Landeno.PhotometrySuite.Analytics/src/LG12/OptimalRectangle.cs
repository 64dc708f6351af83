namespace Landeno.PhotometrySuite.Analytics.LG12
{
    /// <summary>
    /// Represents an optimal rectangular region in a 2D grid, defined by its maximum area and bounding coordinates.
    /// </summary>
    public readonly struct OptimalRectangle
    {
        /// <summary>
        /// Area is Height × Width in grid cells. When the finder finds no qualifying rectangle,
        /// every field is zero.
        /// </summary>
        public OptimalRectangle(int area, int startRow, int startCol, int height, int width)
        {
            Area = area;
            StartRow = startRow;
            StartCol = startCol;
            Height = height;
            Width = width;
        }

        /// <summary>
        /// Gets the maximum area of the rectangle.
        /// </summary>
        public int Area { get; }

        /// <summary>
        /// Gets the starting row index of the rectangle.
        /// </summary>
        public int StartRow { get; }

        /// <summary>
        /// Gets the starting column index of the rectangle.
        /// </summary>
        public int StartCol { get; }

        /// <summary>
        /// Gets the height of the rectangle.
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// Gets the width of the rectangle.
        /// </summary>
        public int Width { get; }
    }
}
