using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;

/// <summary>
/// Class DataTableChart.
/// </summary>
/// <seealso cref="Chart" />
/// <seealso cref="IDataTableChart" />
public abstract class DataTableChart : Chart, IDataTableChart
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DataTableChart" /> class.
    /// </summary>
    /// <param name="data">An instance of the photometry data.</param>
    /// <param name="settings">The settings.</param>
    protected DataTableChart(IPhotometryData data, Settings settings) : base(data.MsgHandler, settings)
    {
        // data is dereferenced in the base call for its MsgHandler, so a null data throws before
        // reaching this line.
        Data = data;
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <value>The data.</value>
    protected IPhotometryData Data { get; }

    /// <summary>
    /// Measures the bounding box.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="largestBoundingBox">The largest bounding box.</param>
    /// <param name="textStyle">The text style.</param>
    /// <returns>Size2D.</returns>
    protected Size2D MeasureBoundingBox(string value, Size2D largestBoundingBox, TextStyle textStyle)
    {
        // The caller keeps a running maximum by passing the previous result back in. For example,
        // a 40 x 12 box and a 30 x 16 text give 40 x 16.
        var size = MeasureText(value, textStyle.FontName, textStyle.FontSize, textStyle.FontType, textStyle.FontWeight);

        // Height and width grow independently, so the final box can take its height and width from
        // different strings.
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
