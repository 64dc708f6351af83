/*
 * Computes how wall and ceiling reflectance change over time for an environment condition, using a
 * four-row constant table indexed by the condition's integer value. Both public methods fetch the
 * row first and then apply the same decay formula, each with its own base constant and the shared
 * Tau.
 */
using System;
using Landeno.PhotometrySuite.Analytics.CIE.Maintenance;


namespace Landeno.PhotometrySuite.Analytics.CIE
{
    public static class RoomConstantsTable
    {
        /// <summary>
        /// Row order must match the condition's integer values 0 to 3, the only range
        /// GetRmcConstants accepts.
        /// </summary>
        private static readonly RoomConstants[] RmcTable =
        [
            new(0.96, 0.92 , 0.85, 0.5),
            new(0.92, 0.84, 0.7, 0.4166666666666667),
            new(0.83, 0.7, 0.5, 0.3333333333333333),
            new(0.7, 0.45, 0.3, 0.25)
        ];


        public static double GetReflectionForWalls(CieMfEnvironmentConditions conditions, double t)
        {
            var c = GetRmcConstants(conditions);
            return CalculateReflection(c.Walls, c.Tau, t);
        }

        public static double GetReflectionForCeiling(CieMfEnvironmentConditions conditions, double t)
        {
            var c = GetRmcConstants(conditions);
            return CalculateReflection(c.Ceiling, c.Tau, t);
        }


        private static double CalculateReflection(double c, double tau, double t)
        {
            // The value is 1 at t = 0 and falls toward c as t grows; with c = 0.9 and t = tau it
            // is 0.9 + 0.1 × e^-1 ≈ 0.937.
            return c + (1 - c) * Math.Exp(-t / tau);
        }

        private static RoomConstants GetRmcConstants(CieMfEnvironmentConditions environmentConditions)
        {
            if ((int)environmentConditions is < 0 or > 3)
                throw new ArgumentOutOfRangeException(nameof(environmentConditions));

            return RmcTable[(int)environmentConditions];
        }
    }
}
