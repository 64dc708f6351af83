namespace OblaNix.Impl.MathTypes
{
    /// <summary>
    /// A 2D vector, stored as two doubles (X, Y).
    /// </summary>
    public class Vector2D
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
