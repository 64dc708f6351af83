using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using System;
using System.Collections.Generic;

namespace Landeno.PhotometrySuite.Import.IESNA;

/// <summary>
/// Resamples a Type B table onto Type C halfplanes from C 0 up to one step below Std.C360Degree,
/// with G running from 0 to Std.G90Degree.
/// </summary>
internal static class TypeBToTypeC
{
    /// <summary>
    /// Mathematically converting from IESNA Type B coordinates to Type C coordinates.
    /// </summary>
    public static void Go(ILightDistributionImportExport ld)
    {
        // The type B planes (-90 to 90) are read before the recalculation, which turns negative
        // angles into 270 to 360.
        double[] cAngles = ld.Halfplanes.Select(h => h.Angle).ToArray();
        double[] swappedLd = ld.Halfplanes.SelectMany(h => h.Values).ToArray();
        // Required: recalculate light distribution to enable GetIntensity function. 
        ((IChangeableLightDistribution)ld).RecalculateLightDistribution(false);
        ILightDistribution i = ld;
        double[] gAngles = i.GAngles;
        // A zero increment falls back to 15 for C and 5 for G, so the grid sizes below never
        // divide by zero.
        double cStep = i.CIncrement.IsZero() ? 15.0 : i.CIncrement;
        double gStep = i.GIncrement.IsZero() ? 5.0 : i.GIncrement;

        // Swap x and y matrix, save the transpose to swappedLd
        // Type B is always semi-symmetric. 
        double[] tmpLd = new double[swappedLd.Length];
        // Source values are stored C-major with G varying fastest; after the transpose the index
        // is g * yLen + c, which is the layout GetIntensity reads.
        int xLen = gAngles.Length;
        int yLen = cAngles.Length;
        for (int x = 0; x < yLen; x++)
        {
            for (int y = 0; y < xLen; y++)
            {
                double tmpVal = swappedLd[x * xLen + y];
                tmpLd[y * yLen + x] = tmpVal;
            }
        }

        double gMax = Std.G90Degree;
        // Convert.ToInt32 rounds to the nearest integer, so a step that does not divide evenly
        // still gives a whole plane count.
        int cLength = Convert.ToInt32((Std.C360Degree - cStep) / cStep) + 1;
        int gLength = Convert.ToInt32(gMax / gStep) + 1;
        double[] cAngleCorr = new double[cLength];
        for (int cIndex = 0; cIndex < cLength; cIndex++)
        {
            cAngleCorr[cIndex] = cStep * cIndex;

        }
        double[] gAngleCorr = new double[gLength];
        for (int gIndex = 0; gIndex < gLength; gIndex++)
        {
            gAngleCorr[gIndex] = gStep * gIndex;
        }
        List<Halfplane> newHalfplanes = [];
        for (int cIndex = 0; cIndex < cLength; cIndex++)
        {
            double cInDegree = cAngleCorr[cIndex];
            List<double> intensities = [];
            for (int j = 0; j < gLength; j++)
            {
                double gInDegree = gAngleCorr[j];
                intensities.Add(GetIntensity(cInDegree, gInDegree, cAngles, gAngles, tmpLd));
            }
            newHalfplanes.Add(new Halfplane(cInDegree, intensities));
        }
        ld.Halfplanes.Clear();
        ld.SetGAngles(gAngleCorr);
        ld.Halfplanes.AddRange(newHalfplanes);
    }

    //Calcumate Intensity adjusted for correct C and G angles for Type B data
    private static double GetIntensity(double cInDegree, double gInDegree, double[] planes, double[] angles, double[] swappedLd)
    {
        // Beta is in degree, convert to Radian angle. 
        double cInRad = cInDegree.ToRadian();
        double gInRad = gInDegree.ToRadian();

        // Alpha and beta are type B coordinates
        double beta = Math.Atan(Math.Cos(cInRad) * Math.Sin(gInRad) / Math.Cos(gInRad)).ToDegree();
        double alpha = Math.Asin(Math.Sin(cInRad) * Math.Sin(gInRad)).ToDegree();
        // Rounding to two decimals lets results such as 89.99999 compare equal to the tabulated
        // angles.
        beta = Math.Floor((100 * beta) + 0.5) / 100;
        alpha = Math.Floor((100 * alpha) + 0.5) / 100;

        // lower_0 is lower C interval
        // Upper_0 is higher C interval
        //Find upper and lower C Angles
        int lower_0 = 0;
        int upper_0 = 0;
        // The scan requires some plane at or above alpha; otherwise it runs past the end of the
        // array.
        while (planes[lower_0] < alpha)
        {
            lower_0++;
        }

        if (lower_0 > 0)
        {
            lower_0--;
        }

        if (lower_0 < planes.Length - 1)
        {
            upper_0 = (lower_0 + 1);
        }
        else
        {
            upper_0 = planes.Length - 1;
        }

        // lower_1 is lower G interval
        // Upper_1 is higher G interval
        //Find upper and lower G Angles
        int lower_1 = 0;
        int upper_1 = 0;
        while (angles[lower_1] < beta)
        {
            lower_1++;
        }
        if (lower_1 > 0)
        {
            lower_1--;
        }
        upper_1 = lower_1++;
        if (upper_1 > (angles.Length - 1))
        {
            upper_1 = (angles.Length - 1);
        }

        // Create variables of G and C values, in degree
        double lowerG = angles[lower_1];
        double upperG = angles[upper_1];
        double lowerC = planes[lower_0];
        double upperC = planes[upper_0];
        // Get the swappedLd value four surrounding angles
        double d1 = swappedLd[lower_1 * planes.Length + lower_0];
        double d2 = swappedLd[lower_1 * planes.Length + upper_0];
        double d3 = swappedLd[upper_1 * planes.Length + lower_0];
        double d4 = swappedLd[upper_1 * planes.Length + upper_0];
        // If C is 5 degree past the last C angle, the integer part should be 0.05
        // then the fractional part = 5 - 0.05 / 10 - 0.05 = 0.5
        double fractC = 0;
        // When both indices are the last plane, fractC stays 0 and d1 is used, which avoids a zero
        // divisor.
        if (lower_0 != upper_0)
        {
            fractC = (alpha - lowerC) / (upperC - lowerC);
        }
        // Get the intensity values for betas below and above theta
        double d12 = d1 + (d2 - d1) * fractC;
        double d34 = d3 + (d4 - d3) * fractC;

        // Calculate the gobo factor
        double d = d12; // d holds the value currently of $d12, this handles situations where the fractX is zero, if it isn't zero then the below is performed
        if (lower_1 != upper_1)
        {
            d += ((d34 - d12) / (upperG - lowerG)) * (beta - lowerG);
        }
        return d;
    }
}
