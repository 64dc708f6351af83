using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

/// <summary>
/// A chart laid out as a table of text cells.
/// </summary>
public interface IDataTableChart : IChart
{
}

public interface ILuminanceChart : IPhotometryChart
{
}

public interface IIsoluxChart : IPhotometryChart
{
}

public interface IUgrTableChart : IChart
{
}

public interface IEmergencySpacingTable : IDataTableChart
{
}

public interface ILightDistributionDataTableChart : IDataTableChart
{
}

public interface IGlareRatingPointChart : IChart
{
}

public interface IGlareRatingGridChart : IChart
{
}

public interface IViewChart : IChart
{
}

/// <summary>
/// Traces the contour segments of one illuminance level over a calculation grid.
/// </summary>
public interface IMarchingSquares
{
    List<Landeno.PhotometrySuite.Core.MathFunctions.Vector3D[]> CalculateLineElements(double isolux);
}

/// <summary>
/// Measures the texts of an emergency spacing table.
/// </summary>
public interface IEmergencySpacingTableDimensionsCalculator
{
    Size2D GetBoundingBox(string value, TextStyle style);

    Size2D GetLargestBoundingBox(List<double> value, TextStyle style);
}

/// <summary>
/// Fills the sizes a light distribution data table's settings leave at 0 (canvas, cells, angle
/// counts and steps, header and footer heights) from the data and the texts.
/// </summary>
public interface ILightDistributionDataTableDimensionsCalculator
{
    void CalculateMissingDimensions(LightDistributionDataTableSettings settings, IPhotometryData photometryData, IValueTable valueTable, double[] cAngles, double[] gAngles);
}
