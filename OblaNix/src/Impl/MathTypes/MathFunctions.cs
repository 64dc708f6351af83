/*
 * Provides a Double.MinValue constant and an inclusive tolerance comparison: 1.0 and 1.25 with
 * tolerance 0.25 are equal.
 */
using System;

namespace OblaNix.Impl.MathTypes
{
    public static class MathFunctions
    {
        public const double EmptyDouble = Double.MinValue;
        public static bool ApproxEquals(double a, double b, double tolerance)
        {
            return Math.Abs(a - b) <= tolerance;
        }
    }
}
