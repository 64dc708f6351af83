namespace OblaNix.Impl.MathTypes
{
    using global::System;

    /// <summary>
    /// A 3D vector, stored as three doubles (X, Y, Z).
    /// </summary>
    public class Vector3D
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public Vector3D()
        {
        }

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Takes the three values of a COM safe array (X, Y, Z).
        /// </summary>
        public Vector3D(object[] values)
            : this(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]), Convert.ToDouble(values[2]))
        {
        }
    }
}
