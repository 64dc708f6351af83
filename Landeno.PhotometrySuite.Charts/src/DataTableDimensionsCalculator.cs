using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;

/// <summary>
/// Class DataTableDimensionsCalculator.
/// </summary>
public abstract class DataTableDimensionsCalculator
{
    /// <summary>
    /// Measures the bounding box.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="largestBoundingBox">The largest bounding box.</param>
    /// <param name="textStyle">The text style.</param>
    /// <returns>Size2D.</returns>
    internal Size2D MeasureBoundingBox(string value, Size2D largestBoundingBox, TextStyle textStyle)
    {
        // Measures through the static Chart.MeasureText, so no chart instance is needed.
        var size = Chart.MeasureText(value, textStyle);

        // Each dimension is maxed separately, so the result can combine different strings' height
        // and width.
        if (size.Height > largestBoundingBox.Height)
        {
            largestBoundingBox.Height = size.Height;
        }

        if (size.Width > largestBoundingBox.Width)
        {
            largestBoundingBox.Width = size.Width;
        }

        return largestBoundingBox;
    }
}
