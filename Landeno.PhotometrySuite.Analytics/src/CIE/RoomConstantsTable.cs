/*
 * Maps an environment condition to one of four rows of room constants. It then derives a wall or
 * ceiling reflection from t, using an exponential decay from 1 toward that row's wall or ceiling
 * constant.
 */
using System;
using Landeno.PhotometrySuite.Analytics.Abstractions;

namespace Landeno.PhotometrySuite.Analytics.CIE
{
    /// <summary>
    /// The values are taken from CIE 96 2:2011 Table 7
    /// </summary>
    public static class RoomConstantsTable
    {
        /// <summary>
        /// Row order matters because GetRmcConstants indexes this array directly by the enum's
        /// integer value, so rows 0 to 3 must stay aligned with the condition values.
        /// </summary>
        static readonly RoomConstants[] RmcTable =
                                        {
                                            new RoomConstants(0.96, 0.92, 0.85, 0.50),
                                            new RoomConstants(0.92, 0.84, 0.70, 5.0/12.0),
                                            new RoomConstants(0.83, 0.70, 0.50, 1.0/3.0),
                                            new RoomConstants(0.70, 0.45, 0.30, 0.25)
                                        };

        public static double GetReflectionForWalls(CieMfEnvironmentConditions conditions, double t)
        {
            var rmcConstants = GetRmcConstants(conditions);
            return CalculateReflection(rmcConstants.Walls, rmcConstants.Tau, t);
        }

        public static double GetReflectionForCeiling(CieMfEnvironmentConditions conditions, double t)
        {
            var rmcConstants = GetRmcConstants(conditions);
            return CalculateReflection(rmcConstants.Ceiling, rmcConstants.Tau, t);
        }

        private static double CalculateReflection(double c, double tau, double t)
        {
            // At t = 0 the result is 1, and it falls toward c as t grows. Example: c = 0.9, tau =
            // 0.5 and t = 0.5 give 0.9 + 0.1 * e^-1 ≈ 0.937.
            return c + (1 -c)*Math.Exp(-t/tau);
        }

        static RoomConstants GetRmcConstants(CieMfEnvironmentConditions environmentConditions)
        {
            var envCondInt = (int)environmentConditions;
            // Only integer values 0 to 3 have a row; any other condition value throws instead of
            // reading past the table.
            if (envCondInt < 0 || envCondInt > 3)
            {
                throw new ArgumentOutOfRangeException("environmentConditions");
            }
            return RmcTable[(int)environmentConditions];
        }

    }
}
