/*
 * Measures text for an emergency spacing table. One method sizes a single string; the other
 * formats each number in the current culture, measures it, and keeps the measurement with the
 * largest area. Both use the inherited MeasureBoundingBox, seeded with a zero size.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;

/// <summary>
/// A class that is created to measure each word inside of a column and find 
/// the largest measurement within a column.
/// </summary>
public class EmergencySpacingTableDimensionsCalculator : DataTableDimensionsCalculator,
     IEmergencySpacingTableDimensionsCalculator
{
    public Size2D GetBoundingBox(string value, TextStyle style)
    {
        var textDimensions = new Size2D(0, 0);
        textDimensions = MeasureBoundingBox(value, textDimensions, style);
        return textDimensions;
    }

    public Size2D GetLargestBoundingBox(List<double> value, TextStyle style)
    {
        var largestBoundingBox = new Size2D(0, 0);

        // ToList runs every measurement before the loop, so each is seeded with the zero size, not
        // the running largest.
        foreach (var word in value.Select(word =>
                 MeasureBoundingBox(word.ToString(System.Globalization.CultureInfo.CurrentCulture),
                     largestBoundingBox, style)).ToList())
        {
            // Compares areas and replaces only on a strict increase, so ties keep the earlier
            // value: 30x10 (300) beats 20x12 (240). An empty list returns the zero size.
            if (word.Width * word.Height > largestBoundingBox.Width * largestBoundingBox.Height)
            {
                largestBoundingBox = word;
            }
        }

        return largestBoundingBox;
    }
}
