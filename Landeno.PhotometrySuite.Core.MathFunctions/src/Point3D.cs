/*
 * A mutable value type for a position in space, following the point and vector rules of Vector3D.
 * Because it is a struct, copies are independent, so Move and the indexer setter change only the
 * variable they are used on.
 */
using System;

namespace Landeno.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// A position in space. The difference of two points is a <see cref="Vector3D"/>; a point
    /// plus a vector is a point.
    /// </summary>
    public struct Point3D
    {
        /// <summary>
        /// Builds a new value on every read, so changing the result never affects Zero.
        /// </summary>
        public static Point3D Zero => new Point3D(0, 0, 0);

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point3D(Point3D p) : this(p.X, p.Y, p.Z) { }

        public Point3D(Vector3D v) : this(v.X, v.Y, v.Z) { }

        /// <summary>The point at the same X and Y, at height z.</summary>
        public Point3D(Point3D p, double z) : this(p.X, p.Y, z) { }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// Indexes 0, 1 and 2 map to X, Y and Z. Any other index throws IndexOutOfRangeException on
        /// both get and set.
        /// </summary>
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
        /// Called on a copy, such as a point returned from a property or a list indexer, Move
        /// changes only that copy.
        /// </summary>
        public void Move(Vector3D v)
        {
            X += v.X;
            Y += v.Y;
            Z += v.Z;
        }

        public static Vector3D operator -(Point3D a, Point3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3D operator +(Point3D a, Vector3D b) => new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3D operator -(Point3D a, Vector3D b) => new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        /// <summary>
        /// Because the conversion is implicit, a point can be used where a vector is expected. For
        /// example, (1, 2, 3) * (0, 0, 1) resolves to Vector3D's dot product and gives 3.
        /// </summary>
        public static implicit operator Vector3D(Point3D p) => new Vector3D(p.X, p.Y, p.Z);

        public override string ToString() => $"({X}, {Y}, {Z})";
    }
}
