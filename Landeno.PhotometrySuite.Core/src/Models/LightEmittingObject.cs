/*
 * Models a luminous area with its dimensions, shape and photometry, plus a Photometry holder that
 * wraps an optional light distribution. The copy constructor copies the dimensions and settings
 * and builds a new LightDistribution from the source's distribution. DetermineShape sorts the
 * dimensions into a shape. GetProjectedArea turns the dimensions into the visible area for a view
 * direction given by C and gamma angles.
 */
using System;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// The luminous area of a luminaire (lengths in mm; length along C0-C180, width along C90-C270)
/// with its photometry.
/// </summary>
public class LightEmittingObject : ILightEmittingObjectMutable
{
    public LightEmittingObject()
    {
    }

    /// <summary>
    /// Each copy gets its own Photometry from the property initializer. The source's settings are
    /// written into it, and the distribution is rebuilt through new LightDistribution(source)
    /// rather than shared.
    /// </summary>
    public LightEmittingObject(ILightEmittingObject source)
    {
        Length = source.Length;
        Width = source.Width;
        HeightC0 = source.HeightC0;
        HeightC90 = source.HeightC90;
        HeightC180 = source.HeightC180;
        HeightC270 = source.HeightC270;
        Area = source.Area;
        LightEmittingObjectShape = source.LightEmittingObjectShape;
        Photometry.ConversionFactor = source.Photometry.ConversionFactor;
        Photometry.ElxSymmetry = source.Photometry.ElxSymmetry;
        Photometry.ElxFluxDistribution = source.Photometry.ElxFluxDistribution;
        Photometry.ElxLuminanceDistribution = source.Photometry.ElxLuminanceDistribution;
        // A source without a distribution leaves LightDistribution null, so TotalFlux of the copy
        // reads 0.
        if (source.Photometry.LightDistribution != null)
        {
            Photometry.LightDistribution = new LightDistribution(source.Photometry.LightDistribution);
        }
    }

    /// <summary>
    /// Created once for each instance, so only its members can be changed, never the object itself.
    /// </summary>
    public IPhotometry Photometry { get; } = new Photometry();

    public double TotalFlux => Photometry.TotalFlux;

    public double Length { get; set; }

    public double Width { get; set; }

    public double HeightC0 { get; set; }

    public double HeightC90 { get; set; }

    public double HeightC180 { get; set; }

    public double HeightC270 { get; set; }

    public double Area { get; set; }

    public LightEmittingObjectShape LightEmittingObjectShape { get; set; }

    /// <summary>
    /// Zero length and width give Point whatever the heights are. Zero width alone means a round
    /// area with Length as its diameter. Only a height above 0 counts as a side face.
    /// </summary>
    public void DetermineShape()
    {
        var hasHeight = HeightC0 > 0 || HeightC90 > 0 || HeightC180 > 0 || HeightC270 > 0;
        if (Length.IsZero() && Width.IsZero())
        {
            LightEmittingObjectShape = LightEmittingObjectShape.Point;
        }
        else if (Width.IsZero())
        {
            LightEmittingObjectShape = hasHeight ? LightEmittingObjectShape.Cylinder : LightEmittingObjectShape.Circle;
        }
        else
        {
            LightEmittingObjectShape = hasHeight ? LightEmittingObjectShape.Box : LightEmittingObjectShape.Rectangle;
        }
    }

    /// <summary>
    /// The bottom face counts with cos(gamma) below the horizon, each side face with the share of
    /// the view direction on its normal (round: the mean height times the diameter), in m².
    /// </summary>
    public double GetProjectedArea(double cInDegree, double gInDegree)
    {
        var c = cInDegree.ToRadian();
        var g = gInDegree.ToRadian();
        // The horizontal parts of the view direction. At gamma 90° and C 0° x is 1 and y is 0, so
        // only the C0 side face is seen.
        var x = Math.Sin(g) * Math.Cos(c);
        var y = Math.Sin(g) * Math.Sin(c);
        // Views above the horizon (gamma > 90°) see no bottom face.
        var down = Math.Max(0, Math.Cos(g));
        double areaInSquareMillimeter;
        if (Width.IsZero())
        {
            var meanHeight = (HeightC0 + HeightC90 + HeightC180 + HeightC270) / 4;
            // Round case: a disc of diameter Length times cos(gamma), plus the side face as seen
            // from the side.
            areaInSquareMillimeter = Math.PI * Length * Length / 4 * down + Length * meanHeight * Math.Sin(g);
        }
        else
        {
            // Each side face counts only when the view is on its side. The C0 and C180 faces span
            // Width, the C90 and C270 faces span Length. Example: 1000 × 500 mm, no heights, gamma
            // 0 gives 500000 mm², which returns 0.5 m².
            areaInSquareMillimeter = Length * Width * down
                                     + Width * (HeightC0 * Math.Max(0, x) + HeightC180 * Math.Max(0, -x))
                                     + Length * (HeightC90 * Math.Max(0, y) + HeightC270 * Math.Max(0, -y));
        }

        return areaInSquareMillimeter / 1e6;
    }
}

/// <summary>
/// The distribution of a light emitting object.
/// </summary>
public class Photometry : IPhotometry
{
    public ILightDistribution LightDistribution { get; set; }

    /// <summary>
    /// Defaults to 1, so a fresh object applies no scaling.
    /// </summary>
    public double ConversionFactor { get; set; } = 1.0;

    /// <summary>
    /// Reads 0 while no distribution is set.
    /// </summary>
    public double TotalFlux => LightDistribution?.TotalFlux ?? 0;

    /// <summary>
    /// Never null: an empty array stands in when no distribution is set.
    /// </summary>
    public double[] CAngles => LightDistribution?.CAngles ?? System.Array.Empty<double>();

    public bool IsAbsolutePhotometry => LightDistribution?.IsAbsolutePhotometry ?? false;

    public ElxSymmetry ElxSymmetry { get; set; }

    public ElxFluxDistribution ElxFluxDistribution { get; set; }

    public ElxLuminanceDistribution ElxLuminanceDistribution { get; set; }
}
