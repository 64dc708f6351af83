using Landeno.PhotometrySuite.Core.BaseFormat;

namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// A set of lamps with its ballast (EULUMDAT lines 26a to 26f). Count -1 marks absolute
/// photometry.
/// </summary>
public interface IEquipment
{
    int Count { get; set; }

    string LampName { get; set; }

    /// <summary>Flux of the set (lm).</summary>
    double LuminousFlux { get; set; }

    string CCT { get; set; }

    int CRI { get; set; }

    /// <summary>Wattage including ballast (W).</summary>
    double ConnectedLoad { get; set; }

    string BallastDesignation { get; set; }

    string BallastArticleNumber { get; set; }

    string IlcosDesignation { get; set; }

    ElxLampType ElxLampType { get; set; }

    Spectrum Spectrum { get; set; }
}

/// <summary>
/// Measurement data of a photometry file.
/// </summary>
public interface IMetadata
{
    string DateAndOperator { get; set; }

    string ReportNumber { get; set; }

    string Filename { get; set; }

    string Laboratory { get; set; }

    string MeasuringDate { get; set; }

    string FileInfos { get; set; }

    double Tilt { get; set; }

    double[] NearfieldDistances { get; set; }

    System.Collections.Generic.IDictionary<string, System.Collections.Generic.List<string>> RawInformation { get; set; }
}
