using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// The luminous area of a luminaire (mm) and its photometry.
/// </summary>
public interface ILightEmittingObject
{
    IPhotometry Photometry { get; }

    double TotalFlux { get; }

    double Length { get; }

    double Width { get; }

    double HeightC0 { get; }

    double HeightC90 { get; }

    double HeightC180 { get; }

    double HeightC270 { get; }

    /// <summary>Luminous area (m²) if given by the file, else 0.</summary>
    double Area { get; }

    LightEmittingObjectShape LightEmittingObjectShape { get; }

    /// <summary>The area (m²) seen from direction (C, gamma).</summary>
    double GetProjectedArea(double cInDegree, double gInDegree);
}

public interface ILightEmittingObjectMutable : ILightEmittingObject
{
    new double Length { get; set; }

    new double Width { get; set; }

    new double HeightC0 { get; set; }

    new double HeightC90 { get; set; }

    new double HeightC180 { get; set; }

    new double HeightC270 { get; set; }

    new double Area { get; set; }

    new LightEmittingObjectShape LightEmittingObjectShape { get; set; }

    /// <summary>Sets the shape from length, width and heights (EULUMDAT: width 0 = round).</summary>
    void DetermineShape();
}

/// <summary>
/// The distribution of a light emitting object.
/// </summary>
public interface IPhotometry
{
    ILightDistribution LightDistribution { get; set; }

    /// <summary>Factor the file's intensities were multiplied with.</summary>
    double ConversionFactor { get; set; }

    double TotalFlux { get; }

    double[] CAngles { get; }

    bool IsAbsolutePhotometry { get; }

    ElxSymmetry ElxSymmetry { get; set; }

    ElxFluxDistribution ElxFluxDistribution { get; set; }

    ElxLuminanceDistribution ElxLuminanceDistribution { get; set; }
}
