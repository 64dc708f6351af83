/*
 * Converts a distribution held in Type B geometry into Type C half-planes. Go first recalculates
 * the distribution and transposes its intensity table so rows run per G angle. It then builds a
 * regular grid covering C from 0 up to below 360 and G from 0 to 90. Each grid point is mapped
 * through GetIntensity, which converts it to Type B angles and interpolates in the transposed
 * table. The result replaces the half-planes and G angles.
 */
using System;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Import.Helper;

internal static class TypeBToTypeC
{
    public static void Go(ILightDistributionImportExport ld)
    {
        ((IChangeableLightDistribution)ld).RecalculateLightDistribution(false);
        var calc = (ILightDistribution)ld;
        var angles = calc.CAngles;
        var planes = calc.GAngles;
        var iValues = calc.IValues;
        // Zero increments fall back to 15° and 5°.
        var cInc = calc.CIncrement.IsZero() ? 15 : calc.CIncrement;
        var gInc = calc.GIncrement.IsZero() ? 5 : calc.GIncrement;
        var swappedLd = new double[iValues.Length];

        // The names cross over here: numberOfCAngles counts GAngles and numberOfGAngles counts
        // CAngles. The source row for each CAngle holds GAngles.Length values, and the copy writes
        // it as a column, at gIdx * CAngles.Length + cIdx.
        var numberOfCAngles = planes.Length;
        var numberOfGAngles = angles.Length;

        for (var cIdx = 0; cIdx < numberOfGAngles; cIdx++)
        {
            for (var gIdx = 0; gIdx < numberOfCAngles; gIdx++)
            {
                var sourceIndex = cIdx * numberOfCAngles + gIdx;
                var destinationIndex = gIdx * numberOfGAngles + cIdx;
                var intensity = iValues[sourceIndex];
                swappedLd[destinationIndex] = intensity;
            }
        }

        var gMax = Std.G90Degree;
        // Example: cInc 15 gives 23 + 1 = 24 planes (0 to 345); gInc 5 gives 90/5 + 1 = 19 G
        // angles (0 to 90), so only this range is produced.
        var numCAngles = Convert.ToInt32((Std.C360Degree - cInc) / cInc) + 1;
        var numGAngles = Convert.ToInt32(gMax / gInc) + 1;

        var resultHalfPlaneAngles = new double[numCAngles];
        for (var cAngleIdx = 0; cAngleIdx < numCAngles; cAngleIdx++)
        {
            resultHalfPlaneAngles[cAngleIdx] = cInc * cAngleIdx;
        }

        var resultGAngles = new double[numGAngles];
        for (var gAngleIdx = 0; gAngleIdx < numGAngles; gAngleIdx++)
        {
            resultGAngles[gAngleIdx] = gInc * gAngleIdx;
        }

        var resultHalfPlanes = new List<Halfplane>();

        for (var cAngleIdx = 0; cAngleIdx < numCAngles; cAngleIdx++)
        {
            var planeValues = new List<double>(numGAngles);
            var cAngle = resultHalfPlaneAngles[cAngleIdx];

            for (var gAngleIdx = 0; gAngleIdx < numGAngles; gAngleIdx++)
            {
                var gAngle = resultGAngles[gAngleIdx];
                var newIntensity = GetIntensity(cAngle, gAngle, angles, planes, swappedLd);
                planeValues.Add(newIntensity);
            }

            var newHalfPlane = new Halfplane(cAngle, planeValues);
            resultHalfPlanes.Add(newHalfPlane);
        }

        // The old planes are cleared before the G angles are replaced, and the new planes are
        // added after them.
        ld.Halfplanes.Clear();
        ld.SetGAngles(resultGAngles);
        ld.Halfplanes.AddRange(resultHalfPlanes);
    }

    /// <summary>Get the Intensity [Cd/klm] -  sourcecode from FORTRAN</summary>
    private static double GetIntensity(double cInDegree, double gInDegree, double[] planes, double[] angles, double[] swappedLd)
    {
        // The caller passes CAngles as planes and GAngles as angles, so theta is looked up among
        // the source C angles and gamma among the source G angles.
        var cAngleRadian = cInDegree.ToRadian();
        var gAngleRadian = gInDegree.ToRadian();

        // Compute gamma, measured from angles
        var gamma = Math.Atan(Math.Cos(cAngleRadian) * Math.Sin(gAngleRadian) / Math.Cos(gAngleRadian)).ToDegree();

        // Compute theta, measured from planes
        var theta = Math.Asin(Math.Sin(cAngleRadian) * Math.Sin(gAngleRadian)).ToDegree();

        // Rounding to two decimals lets a value such as 29.99999 match a grid angle of 30 exactly.
        // Example: C 0, G 30 gives gamma 30 and theta 0; C 90, G 30 gives gamma 0 and theta 30.
        gamma = Math.Floor((100 * gamma) + 0.5) / 100;

        theta = Math.Floor((100 * theta) + 0.5) / 100;

        var thetaIdx1 = 0;
        var thetaIdx2 = 0;

        // Stops at the first entry not below theta, then steps back to the lower bracket unless it
        // stopped at index 0.
        while (planes[thetaIdx1] < theta)
        {
            thetaIdx1++;
        }

        if (thetaIdx1 > 0)
        {
            thetaIdx1--;
        }

        // At the last plane, both theta indexes point to the same entry.
        if (thetaIdx1 < planes.Length - 1)
        {
            thetaIdx2 = thetaIdx1 + 1; // i + 1
        }
        else
        {
            thetaIdx2 = planes.Length - 1;
        }

        var gammaIdx1 = 0;
        while (angles[gammaIdx1] < gamma)
        {
            gammaIdx1++;
        }

        if (gammaIdx1 > 0)
        {
            gammaIdx1--;
        }

        var gammaIdx2 = gammaIdx1++;
        if (gammaIdx2 > angles.Length - 1)
        {
            gammaIdx2 = angles.Length - 1;
        }

        var gamma1 = angles[gammaIdx1];
        var gamma2 = angles[gammaIdx2];
        var theta1 = planes[thetaIdx1];
        var theta2 = planes[thetaIdx2];
        var iTheta1 = swappedLd[(gammaIdx1 * planes.Length) + thetaIdx1];
        var iTheta2 = swappedLd[(gammaIdx1 * planes.Length) + thetaIdx2];
        var i1Gamma1 = swappedLd[(gammaIdx2 * planes.Length) + thetaIdx1];
        var i2Gamma2 = swappedLd[(gammaIdx2 * planes.Length) + thetaIdx2];

        // Interpolate
        var faktor1 = 0d;
        // When both theta indexes are the same, the weight stays 0 and no division by a zero
        // interval occurs.
        if (thetaIdx1 != thetaIdx2)
        {
            faktor1 = (theta - theta1) / (theta2 - theta1);
        }

        var iGam1 = iTheta1 + ((iTheta2 - iTheta1) * faktor1);
        var iGam2 = i1Gamma1 + ((i2Gamma2 - i1Gamma1) * faktor1);
        var iGam = iGam1;
        if (gammaIdx1 != gammaIdx2)
        {
            iGam += ((iGam2 - iGam1) / (gamma2 - gamma1) * (gamma - gamma1));
        }

        return iGam;
    }
}
