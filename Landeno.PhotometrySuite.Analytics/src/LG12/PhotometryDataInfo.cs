using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Analytics.LG12;

/// <summary>
/// A photometry data set of the spacing table with its luminous area and how often the area is
/// split into point sources along its longest side.
/// </summary>
internal struct PhotometryDataInfo(IPhotometryData photometryData)
{
    /// <summary>
    /// The side of the luminous area; the value is the coordinate index (x along the length).
    /// </summary>
    public enum Dimension
    {
        Length = 0,
        Width = 1,
    }

    public IPhotometryData PhotometryData { get; } = photometryData;

    public ILightEmittingObject Leo { get; } = photometryData.ReadModel.Leos[0];

    public Dimension IdxMaxDimension { get; set; }

    public int NumSubdivisions { get; set; }
}
