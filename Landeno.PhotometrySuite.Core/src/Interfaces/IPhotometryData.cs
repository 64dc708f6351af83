using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// A photometry data set: the luminaire (read and change views), the distribution of its first
/// light emitting object and the values computed from it.
/// </summary>
public interface IPhotometryData
{
    LorReturnMode LorReturnMode { get; }

    ILuminaire ReadModel { get; }

    ILuminaireMutable ChangeModel { get; }

    ILightDistributionCalculator Calculations { get; }

    IChangeableLightDistribution ChangeLightDistribution { get; }

    IMessageHandler MsgHandler { get; }

    Models.Cie15SpectralCalculations Cie15SpectralCalculations { get; }

    bool IsAbsolutePhotometry { get; }

    double[] CAngles { get; }

    double[] GAngles { get; }

    /// <summary>The intensities in cd/klm, per C plane.</summary>
    double[] Intensities { get; }

    LdtSymmetry Symmetry { get; }

    IReadOnlyList<IEquipment> Equipments { get; }

    string ArticleNumber { get; }

    /// <summary>Luminaire length (mm).</summary>
    double LuminaireLength { get; }

    /// <summary>Luminaire width (mm).</summary>
    double LuminaireWidth { get; }

    /// <summary>Length of the luminous area (mm).</summary>
    double LeoLength { get; }

    /// <summary>Width of the luminous area (mm).</summary>
    double LeoWidth { get; }

    double DownwardFluxFraction { get; }

    double LightOutputRatio { get; }

    /// <summary>Turns relative photometry into absolute photometry of the luminaire flux.</summary>
    void ConvertFromRelativeToAbsolute();
}
