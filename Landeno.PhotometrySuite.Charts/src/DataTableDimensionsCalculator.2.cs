/*
 * Measures one string with a text style through Chart.MeasureText and grows a size to fit it.
 * Width and height are maxed separately, so they can come from different strings; for example,
 * 40x10 and then 30x14 give 40x14.
 */
using Landeno.PhotometrySuite.Core.DataInterface;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Charts;

internal abstract class DataTableDimensionsCalculator
{
    internal SKSize MeasureBoundingBox(string value, SKSize largestBoundingBox,
        TextStyle textStyle)
    {
        var boundingTableText = Chart.MeasureText(value, textStyle);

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
