/*
 * Holds three double components, with constructors for default values, explicit values and a boxed
 * object array.
 */
using System;

namespace OblaNixWrapper
{
    [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
    public class Vector3d
    {
        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public double X { get; set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public double Y { get; set; }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public double Z { get; set; }

        /// <summary>
        /// With no arguments every component is -1, and the array constructor keeps these values
        /// when it is given null.
        /// </summary>
        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public Vector3d()
        {
            X = -1.0;
            Y = -1.0;
            Z = -1.0;
        }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        [Obsolete("This whole package is unnecessary now; Please use the new OblaNix (2.0) instead")]
        public Vector3d(object[] arr)
            : this()
        {
            // Unboxing needs each of the first three elements to be a boxed double; a boxed int or
            // float throws InvalidCastException. Elements after index 2 are ignored.
            if (arr != null)
            {
                X = (double)arr[0];
                Y = (double)arr[1];
                Z = (double)arr[2];
            }
        }
    }
}
