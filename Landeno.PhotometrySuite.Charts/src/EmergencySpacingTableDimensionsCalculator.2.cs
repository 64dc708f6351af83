/*
 * Measures table text for the emergency spacing table: either one string's size, or the largest of
 * a list of numbers printed in the current culture.
 */
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Landeno.PhotometrySuite.Charts;

internal class EmergencySpacingTableDimensionsCalculator : DataTableDimensionsCalculator,
    IEmergencySpacingTableDimensionsCalculator
{
    public SKSize GetBoundingBox(string value, TextStyle style)
    {
        var boundingBox = new SKSize(0,0);
        boundingBox = base.MeasureBoundingBox(value, boundingBox, style);

        return boundingBox;
    }

    public SKSize GetLargestBoundingBox(List<double> value, TextStyle style)
    {
        var largestBoundingBox = new SKSize(0, 0);

        // The lambda reads largestBoundingBox while it is still 0x0, because ToList runs it before
        // the loop. Each entry is therefore just that number's own text size.
        var boundingBoxes = value!.Select(word => base.MeasureBoundingBox(word.ToString(CultureInfo.CurrentCulture), largestBoundingBox, style))
            .ToList();

        foreach (var boundingBox in boundingBoxes)
        {
            // Picks by area, not per side, so 30x12 (360) beats 20x14 (280). An empty list yields
            // 0x0.
            if (boundingBox.Width * boundingBox.Height > largestBoundingBox.Width * largestBoundingBox.Height)
            {
                largestBoundingBox = boundingBox;
            }
        }

        return largestBoundingBox;
    }
}
