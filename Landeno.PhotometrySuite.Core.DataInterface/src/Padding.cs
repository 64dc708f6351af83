namespace Landeno.PhotometrySuite.Core.DataInterface
{
    /// <summary>
    /// The four sides are independent, and negative values are not rejected.
    /// </summary>
    public class Padding
    {
        public Padding()
        {

        }

        /// <summary>
        /// This copies the values, so scaling the copy in TextStyle.AutoScale leaves the source
        /// unchanged.
        /// </summary>
        public Padding(Padding padding)
        {
            Left = padding.Left;
            Right = padding.Right;
            Top = padding.Top;
            Bottom = padding.Bottom;
        }

        /// <summary>
        /// Gets or sets the amount of left padding.
        /// </summary>
        public double Left { get; set; }
        /// <summary>
        /// Gets or sets the amount of right padding.
        /// </summary>
        public double Right { get; set; }
        /// <summary>
        /// Gets or sets the amount of top padding.
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// Gets or sets the amount of bottom padding.
        /// </summary>
        public double Bottom { get; set; }
    }
}
