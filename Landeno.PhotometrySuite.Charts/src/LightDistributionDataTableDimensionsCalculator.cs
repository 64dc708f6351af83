/*
 * Fills in the layout sizes of a light-distribution data table that the settings leave at zero:
 * header and footer heights, cell width and height, C and G angle counts and increments, and the
 * canvas size. CalculateMissingDimensions is the entry point. It stores the angle arrays and the
 * value table in fields that GetLargestBoundingBox reads, so that call has to come first. With a
 * fixed canvas, cells are sized from the largest measured label or value and then stretched to
 * fill the canvas; every TextStyle on the settings shrinks in 10% steps while the table does not
 * fit. With fixed cells, the canvas is grown around them instead, and all results are written back
 * onto the settings object.
 */
namespace Landeno.PhotometrySuite.Charts;

using System;
using System.Linq;
using System.Reflection;
using SixLabors.Fonts;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;


/// <inherited/>
public class LightDistributionDataTableDimensionsCalculator : DataTableDimensionsCalculator, ILightDistributionDataTableDimensionsCalculator
{
    /// <summary>
    /// These three fields stay unset until CalculateMissingDimensions assigns them, and
    /// GetLargestBoundingBox measures their contents.
    /// </summary>
    internal double[] _cAngles;
    internal double[] _gAngles;
    internal IValueTable _valueTable;


    /// <inherited/>
    public void CalculateMissingDimensions(LightDistributionDataTableSettings settings, IPhotometryData photometryData, IValueTable valueTable, double[] cAngles, double[] gAngles)
    {
        _valueTable = valueTable;
        _cAngles = cAngles;
        _gAngles = gAngles;

        // A zero height means "not set". The header band gets the taller of the header and
        // subheader texts, both measured with the same style.
        if (settings.HeaderHeight == 0)
        {
            var headerHeightForHeader = Chart.MeasureText(settings.TextForHeader, settings.HeaderSubHeaderAndFooter).Height;
            var headerHeightForSubHeader = Chart.MeasureText(settings.TextForSubHeader, settings.HeaderSubHeaderAndFooter).Height;
            settings.HeaderHeight = Convert.ToInt32(headerHeightForHeader > headerHeightForSubHeader ? headerHeightForHeader : headerHeightForSubHeader);
        }
        if (settings.FooterHeight == 0)
            settings.FooterHeight = Convert.ToInt32(Chart.MeasureText(settings.TextForFooter, settings.HeaderSubHeaderAndFooter).Height);

        // At most one branch runs: a fixed canvas with a missing cell size, fixed cells with a
        // missing canvas side, or both missing. When all four values are already set, only the
        // header and footer defaults above apply.
        if (settings.Dimensions.Height != 0 && settings.Dimensions.Width != 0 && (settings.CellWidth == 0 || settings.CellHeight == 0))
            CalculateCellDimensions(settings, cAngles, gAngles);
        else if (settings.CellWidth != 0 && settings.CellHeight != 0 && (settings.Dimensions.Width == 0 || settings.Dimensions.Height == 0))
            CalculateCanvasSize(settings, cAngles, gAngles);
        else if ((settings.CellWidth == 0 || settings.CellHeight == 0) && (settings.Dimensions.Width == 0 || settings.Dimensions.Height == 0))
            CalculateCellDimensionsAndCanvasSize(settings, cAngles, gAngles);
    }


    internal void CalculateCellDimensions(LightDistributionDataTableSettings settings, double[] cAngles, double[] gAngles)
    {
        // These are spans, not maxima: C angles 0..345 give 345.
        var cAngleMax = cAngles.Max() - cAngles.Min();
        var gAngleMax = gAngles.Max() - gAngles.Min();

        TextStyle fontSize;
        double previousFontSize;
        do
        {
            // The font size of whichever TextStyle property reflection lists first serves as the
            // convergence probe for the loop.
            var property = settings.GetType().GetProperties().FirstOrDefault(x => x.PropertyType == typeof(TextStyle));
            fontSize = (TextStyle)property?.GetValue(settings);
            previousFontSize = fontSize.FontSize;

            var largestBoundingBox = GetLargestBoundingBox(settings);

            // Width is sized before height. If CalculateCellHeight then shrinks the fonts, the
            // width was based on larger text, so the loop repeats until a pass leaves the probed
            // font size unchanged.
            CalculateCellWidth(settings, cAngleMax, largestBoundingBox.Width);
            CalculateCellHeight(settings, gAngleMax, largestBoundingBox.Height);

            fontSize = (TextStyle)property.GetValue(settings);
        }
        while (!previousFontSize.Equals(fontSize.FontSize));
    }


    internal void CalculateCanvasSize(LightDistributionDataTableSettings settings, double[] cAngles, double[] gAngles)
    {
        // These variables hold text widths, not heights. The canvas must be at least as wide as
        // the widest of the header, subheader and footer, plus a 5-pixel margin scaled by
        // ScaleFactor.
        var headerHeightForHeader = Chart.MeasureText(settings.TextForHeader, settings.HeaderSubHeaderAndFooter).Width;
        var headerHeightForSubHeader = Chart.MeasureText(settings.TextForSubHeader, settings.HeaderSubHeaderAndFooter).Width;
        var width = Convert.ToInt32(headerHeightForHeader > headerHeightForSubHeader ? headerHeightForHeader : headerHeightForSubHeader);
        var footerWidth = Convert.ToInt32(Chart.MeasureText(settings.TextForFooter, settings.HeaderSubHeaderAndFooter).Width);
        width = width > footerWidth ? width : footerWidth;
        width += Convert.ToInt32(5 * settings.ScaleFactor);

        if (settings.CIncrement.Equals(0d))
        {
            // A missing increment becomes the largest absolute gap between neighbouring angles:
            // {0, 15, 30, 60} gives 30. With one angle the loop never runs and the increment stays
            // 0.
            for (var i = 0; i < cAngles.Length - 1; i++)
            {
                var difference = Math.Abs(cAngles[i + 1] - cAngles[i]);
                settings.CIncrement = difference > settings.CIncrement ? difference : settings.CIncrement;
            }
        }
        if (settings.CCount.Equals(0))
        {
            var cAngleMax = cAngles.Max() - cAngles.Min();
            var isRotational = cAngleMax < 360 ? 1 : 0;
            // A span below 360 adds one increment so that both ends get a column. For 0..345 at
            // step 15, (345+15)/15 gives 24; for 0..360, 360/15 also gives 24. A zero span gives
            // 1, which keeps a zero increment out of the division.
            settings.CCount = cAngleMax.Equals(0) ? 1 : Convert.ToInt32(Math.Floor((cAngleMax + isRotational * settings.CIncrement) / settings.CIncrement));
        }

        if (settings.GIncrement.Equals(0))
        {
            for (var i = 0; i < gAngles.Length - 1; i++)
            {
                var difference = Math.Abs(gAngles[i + 1] - gAngles[i]);
                settings.GIncrement = difference > settings.GIncrement ? difference : settings.GIncrement;
            }
        }
        if (settings.GCount.Equals(0))
        {
            var gAngleMax = gAngles.Max() - gAngles.Min();
            // G angles always include both ends: 0..90 at step 5 gives 90/5+1 = 19 rows.
            settings.GCount = gAngleMax.Equals(0) ? 1 : Convert.ToInt32(Math.Floor((gAngles.Max() - gAngles.Min()) / settings.GIncrement) + 1);
        }

        // One extra column holds the row headers and one extra row holds the column headers. For
        // example, 24 columns of 40 give 25*40+1 = 1001, and 19 rows of 20 with a header of 30 and
        // a footer of 20 give 20*20+50 = 450. Both canvas sides are replaced, even one that was
        // already set.
        var canvasWidth = (settings.CCount + 1) * settings.CellWidth + 1;
        canvasWidth = canvasWidth > width ? canvasWidth : width;
        var canvasHeight = (settings.GCount + 1) * settings.CellHeight + settings.HeaderHeight + settings.FooterHeight;

        settings.Dimensions = new CanvasSize(canvasWidth, Convert.ToInt32(canvasHeight));
    }


    internal void CalculateCellDimensionsAndCanvasSize(LightDistributionDataTableSettings settings, double[] cAngles, double[] gAngles)
    {
        var largestBoundingBox = GetLargestBoundingBox(settings);

        // Cells get 10% padding around the largest measured text, rounded away from zero: a width
        // of 37 gives 40.7, which becomes 41.
        settings.CellWidth = Convert.ToInt32(Math.Round(largestBoundingBox.Width + largestBoundingBox.Width * .1, MidpointRounding.AwayFromZero));
        settings.CellHeight = Convert.ToInt32(Math.Round(largestBoundingBox.Height + largestBoundingBox.Height * .1, MidpointRounding.AwayFromZero));

        CalculateCanvasSize(settings, cAngles, gAngles);
    }


    internal Size2D GetLargestBoundingBox(LightDistributionDataTableSettings settings)
    {
        var largestBoundingBox = new Size2D(0, 0);

        if (!string.IsNullOrEmpty(settings.OriginCellContent))
            largestBoundingBox = MeasureBoundingBox(settings.OriginCellContent, largestBoundingBox, settings.ColumnHeader);

        // Each measurement feeds the running box back in. C angles within 0.1 of 360 are skipped,
        // so neither their header nor their values count. Numbers use InvariantCulture so the text
        // matches regardless of thread culture.
        foreach (var c in _cAngles)
        {
            if (Math.Abs(c - 360) < 0.1) continue;

            largestBoundingBox = MeasureBoundingBox(settings.ColumnHeader.Prefix + c.ToString(System.Globalization.CultureInfo.InvariantCulture) + settings.ColumnHeader.Suffix, largestBoundingBox, settings.ColumnHeader);

            foreach (var g in _gAngles)
            {
                largestBoundingBox = MeasureBoundingBox(settings.RowHeader.Prefix + g.ToString(System.Globalization.CultureInfo.InvariantCulture) + settings.RowHeader.Suffix, largestBoundingBox, settings.RowHeader);
                // All values are measured with the EvenRows style only.
                largestBoundingBox = MeasureBoundingBox(settings.EvenRows.Prefix + _valueTable.GetValueFromTable(g, c).ToString(System.Globalization.CultureInfo.InvariantCulture) + settings.EvenRows.Suffix, largestBoundingBox, settings.EvenRows);
            }
        }

        return largestBoundingBox;
    }


    internal void CalculateCellWidth(LightDistributionDataTableSettings settings, double cAngleMax, float largestBoundingBoxWidth)
    {
        // Unlike the combined path, no padding is added here; the cell is later stretched to fill
        // the canvas.
        settings.CellWidth = Convert.ToInt32(Math.Round(largestBoundingBoxWidth, MidpointRounding.AwayFromZero));
        RecalculateCAngleResolution(settings, cAngleMax);

        // The remainder is the canvas width minus CCount+1 cells. For example, a width of 1000
        // with 24 cells of 30 leaves 1000-750 = 250. Once the first pass has set CCount and
        // CIncrement, recursive calls keep them, so the column count comes from the unshrunk
        // fonts.
        var remainder = settings.Dimensions.Width - (settings.CellWidth * settings.CCount) - settings.CellWidth;
        // The recursion stops once no TextStyle has a font size or frame thickness above 1. After
        // that, a negative remainder shrinks the cells themselves.
        if (remainder < 0 && !AreAllFontSizesAndFrameThicknessesOne(settings))
        {
            // Reduce font sizes and frame thicknesses by 10%
            CalculateCellWidth(settings, cAngleMax, ReduceFontSizeAndFrameThickness(settings).Width);
        }
        else
        {
            // Expand cells to fit parent canvas
            settings.CellWidth += remainder / (settings.CCount + 1) - 1;
            // Continuing the example: 250/25-1 = 9 extra pixels, giving cells of 39 and
            // RemainderWidth = 1000-39*25 = 25. The -1 always leaves at least one spare pixel per
            // cell.
            settings.RemainderWidth = settings.Dimensions.Width - (settings.CellWidth * (settings.CCount + 1));
        }
    }


    internal void RecalculateCAngleResolution(LightDistributionDataTableSettings settings, double cAngleMax)
    {
        // As in CalculateCanvasSize, a span below 360 has columns at both ends (CCount-1
        // intervals), while a full 360 span has CCount intervals.
        var isRotational = cAngleMax < 360 ? 1 : 0;
        if (settings.CCount.Equals(0) && settings.CIncrement.Equals(0d))
        {
            // One cell width is reserved for the row-header column: a width of 1000 with cells of
            // 30 gives 32 columns.
            settings.CCount = Convert.ToInt32(Math.Floor((double)(settings.Dimensions.Width / settings.CellWidth - 1)));
            // For example, a span of 345 with 32 columns gives 345/31 ≈ 11.13 degrees.
            settings.CIncrement = cAngleMax / (settings.CCount - isRotational);
        }
        else if (!settings.CCount.Equals(0) && settings.CIncrement.Equals(0d))
        {
            settings.CIncrement = cAngleMax / (settings.CCount - isRotational);
        }
        else if (settings.CCount.Equals(0) && !settings.CIncrement.Equals(0d))
        {
            // For a span of 345 at step 15, 23+1 = 24; for a span of 360, 24.
            settings.CCount = Convert.ToInt32(Math.Floor(cAngleMax / settings.CIncrement + isRotational));
        }
    }


    internal void CalculateCellHeight(LightDistributionDataTableSettings settings, double gAngleMax, float largestBoundingBoxHeight)
    {
        settings.CellHeight = Convert.ToInt32(Math.Round(largestBoundingBoxHeight, MidpointRounding.AwayFromZero));
        RecalculateGAngleResolution(settings, gAngleMax);

        // Header and footer bands are taken out as well. For example, a height of 600 with 19 rows
        // of 20, a header of 30 and a footer of 20 leaves 600-400-50 = 150, which gives 150/20-1 =
        // 6 extra pixels and cells of 26.
        var remainder = Convert.ToInt32(settings.Dimensions.Height - (settings.CellHeight * settings.GCount) - settings.CellHeight - settings.FooterHeight - settings.HeaderHeight);
        if (remainder < 0 && !AreAllFontSizesAndFrameThicknessesOne(settings))
        {
            // Reduce font sizes and frame thicknesses by 10%
            CalculateCellHeight(settings, gAngleMax, ReduceFontSizeAndFrameThickness(settings).Height);
        }
        else
        {
            // Expand cells to fit parent canvas
            settings.CellHeight += remainder / (settings.GCount + 1) - 1;
            // RemainderHeight still includes the header and footer bands: 600-26*20 = 80 in the
            // example.
            settings.RemainderHeight = settings.Dimensions.Height - (settings.CellHeight * (settings.GCount + 1));
            // Header and footer are re-measured last, so they follow the text styles as left after
            // any shrinking.
            CalculateHeaderHeight(settings);
            CalculateFooterHeight(settings);
        }
    }


    internal void RecalculateGAngleResolution(LightDistributionDataTableSettings settings, double gAngleMax)
    {
        if (settings.GCount.Equals(0) && settings.GIncrement.Equals(0d))
        {
            // The row count uses the canvas height less one cell for the column-header row. Header
            // and footer heights are subtracted as well.
            settings.GCount = Convert.ToInt32(Math.Floor((double)((settings.Dimensions.Height - settings.CellHeight - settings.HeaderHeight - settings.FooterHeight) / settings.CellHeight)));
            // Rows include both ends of the range. For example, (600-20-30-20)/20 floors to 26
            // rows, and a span of 90 gives 90/25 = 3.6 degrees.
            settings.GIncrement = gAngleMax / (settings.GCount - 1);
        }
        else if (!settings.GCount.Equals(0) && settings.GIncrement.Equals(0d))
        {
            settings.GIncrement = gAngleMax / (settings.GCount - 1);
        }
        else if (settings.GCount.Equals(0) && !settings.GIncrement.Equals(0d))
        {
            // For a span of 90 at step 5, the result is 18+1 = 19 rows.
            settings.GCount = Convert.ToInt32(Math.Floor(gAngleMax / settings.GIncrement) + 1);
        }
    }


    internal Size2D ReduceFontSizeAndFrameThickness(LightDistributionDataTableSettings settings)
    {
        foreach (var tableCellTextProperty in settings.GetType().GetProperties().Where(x => x.PropertyType == typeof(TextStyle)).ToArray())
        {
            var tableCellText = (TextStyle)tableCellTextProperty.GetValue(settings);
            // Values at or below 1 become 1, and larger ones are multiplied by 0.9: 12 gives 10.8,
            // then 9.72. A value just above 1, such as 1.05, drops to 0.945.
            tableCellText.FontSize = tableCellText.FontSize <= 1 ? 1 : tableCellText.FontSize - (tableCellText.FontSize * .1);
            tableCellText.FrameThickness = tableCellText.FrameThickness <= 1 ? 1 : tableCellText.FrameThickness - (tableCellText.FrameThickness * .1);
            // The modified style is written back with SetValue before the table is re-measured
            // with the smaller text.
            tableCellTextProperty.SetValue(settings, tableCellText);
        }

        return GetLargestBoundingBox(settings);
    }


    internal bool AreAllFontSizesAndFrameThicknessesOne(LightDistributionDataTableSettings settings)
    {
        foreach (var tableCellTextProperty in settings.GetType().GetProperties().Where(x => x.PropertyType == typeof(TextStyle)).ToArray())
        {
            var tableCellText = (TextStyle)tableCellTextProperty.GetValue(settings);
            // A single style above 1 in either measure allows further shrinking. With no TextStyle
            // properties, the method returns true and no shrinking happens.
            if (tableCellText.FontSize > 1 || tableCellText.FrameThickness > 1) return false;
        }
        return true;
    }


    internal void CalculateHeaderHeight(LightDistributionDataTableSettings settings)
    {
        // This repeats the default-header measurement from CalculateMissingDimensions but always
        // overwrites the value.
        var headerHeightForHeader = Chart.MeasureText(settings.TextForHeader, settings.HeaderSubHeaderAndFooter).Height;
        var headerHeightForSubHeader = Chart.MeasureText(settings.TextForSubHeader, settings.HeaderSubHeaderAndFooter).Height;
        settings.HeaderHeight = Convert.ToInt32(headerHeightForHeader > headerHeightForSubHeader ? headerHeightForHeader : headerHeightForSubHeader);
    }


    internal void CalculateFooterHeight(LightDistributionDataTableSettings settings)
    {
        // The footer band is as tall as the measured footer text.
        settings.FooterHeight = Convert.ToInt32(Chart.MeasureText(settings.TextForFooter, settings.HeaderSubHeaderAndFooter).Height);
    }
}
