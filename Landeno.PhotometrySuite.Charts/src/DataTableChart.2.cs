/*
 * Base for data-table charts: it keeps the photometry data and builds the Chart base from the
 * data's message handler and the given settings.
 */
using SkiaSharp;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Charts;

internal abstract class DataTableChart(IPhotometryData data, ISettings settings)
    : Chart(data.MsgHandler, settings), IDataTableChart
{
    protected IPhotometryData Data { get; } = data;

    /// <summary>
    /// SKSize is a struct, so the caller's value is not changed. Each side is raised to the
    /// measured text's side only if that side is larger; for example, a 40x10 box and a 30x14 text
    /// give 40x14.
    /// </summary>
    protected SKSize MeasureBoundingBox(string value, SKSize largestBoundingBox,
        Landeno.PhotometrySuite.Core.DataInterface.TextStyle textStyle)
    {
        var boundingTableText = MeasureText(value,
            textStyle.FontName, textStyle.FontSize, textStyle.FontType, textStyle.FontWeight);

        if (boundingTableText.Height > largestBoundingBox.Height)
        {
            largestBoundingBox.Height = boundingTableText.Height;
        }

        if (boundingTableText.Width > largestBoundingBox.Width)
        {
            largestBoundingBox.Width = boundingTableText.Width;
        }

        return largestBoundingBox;
    }
}
