/*
 * A mutable 3-D vector value type with length, scaling, normalisation and arithmetic operators.
 * Operators always return new values, while Scale and the indexer setter change the variable in
 * place. Calling Scale on a copy therefore leaves the original untouched.
 */
using System;

namespace Landeno.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// A 3-D vector. <c>*</c> between two vectors is the dot product, <c>%</c> the cross product.
    /// </summary>
    public struct Vector3D
    {
        /// <summary>
        /// Each of these builds a new value on every read, so changing one never alters later
        /// reads.
        /// </summary>
        public static Vector3D Zero => new Vector3D(0, 0, 0);
        public static Vector3D XAxis => new Vector3D(1, 0, 0);
        public static Vector3D YAxis => new Vector3D(0, 1, 0);
        public static Vector3D ZAxis => new Vector3D(0, 0, 1);

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3D(Vector3D v) : this(v.X, v.Y, v.Z) { }

        public Vector3D(Point3D p) : this(p.X, p.Y, p.Z) { }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public double this[int index]
        {
            get => index switch { 0 => X, 1 => Y, 2 => Z, _ => throw new IndexOutOfRangeException() };
            set
            {
                switch (index)
                {
                    case 0: X = value; break;
                    case 1: Y = value; break;
                    case 2: Z = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// For (3, 4, 0) this gives sqrt(9 + 16 + 0) = 5.
        /// </summary>
        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        public void Scale(double factor)
        {
            X *= factor;
            Y *= factor;
            Z *= factor;
        }

        public static Vector3D Normalize(Vector3D v)
        {
            var length = v.GetLength();
            // A vector whose length IsZero accepts is returned unchanged instead of being divided
            // by zero. Otherwise each component is divided by the length, so (3, 4, 0) becomes
            // (0.6, 0.8, 0).
            return length.IsZero() ? v : new Vector3D(v.X / length, v.Y / length, v.Z / length);
        }

        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3D operator -(Vector3D a) => new Vector3D(-a.X, -a.Y, -a.Z);
        public static Vector3D operator *(double s, Vector3D a) => new Vector3D(s * a.X, s * a.Y, s * a.Z);
        public static Vector3D operator *(Vector3D a, double s) => s * a;
        /// <summary>
        /// With s = 0, floating-point division gives infinite components, or NaN where a component
        /// is 0.
        /// </summary>
        public static Vector3D operator /(Vector3D a, double s) => new Vector3D(a.X / s, a.Y / s, a.Z / s);
        /// <summary>
        /// For example, (1, 2, 3) * (4, 5, 6) = 4 + 10 + 18 = 32. Because * is also defined with a
        /// double on either side, the operand types decide which operator applies.
        /// </summary>
        public static double operator *(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        /// <summary>
        /// XAxis % YAxis gives (0*0 - 0*1, 0*0 - 1*0, 1*1 - 0*0) = (0, 0, 1) = ZAxis, and swapping
        /// the operands negates the result. % has the same precedence as *, so a % b * c means (a %
        /// b) * c.
        /// </summary>
        public static Vector3D operator %(Vector3D a, Vector3D b) =>
            new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        public override string ToString() => $"({X}, {Y}, {Z})";
    }
}
