/*
 * Builds one measurement annotation on a chart canvas: a line with a solid arrowhead at each end,
 * a labelled box at its midpoint, and optional extension lines back to the measured points. Create
 * constructs the instance and calls Draw at once, so each call appends new graphics to the canvas
 * children. The constructor turns the settings into three derived pens. Draw picks the vertical or
 * horizontal routine by comparing P1 and P2. Both routines format the label with
 * GetPrecisionFormat plus the unit suffix, and measure it to size the offset and the box.
 */
#nullable enable
using System;
using System.Globalization;

using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Basics;

using static Landeno.PhotometrySuite.Core.DataInterface.DialColors;

/// <summary>
/// Represents a horizontal or vertical dimension line with bounding width and height.
/// </summary>

public class Dimensioning
{
    private readonly StrokeAndFillStyle _arrowPen;
    private readonly StrokeAndFillStyle _boundaryPen;
    private readonly IViewport _canvas;
    private readonly IStrokeStyle _pen;
    private readonly DimensioningSettings _settings;
    /// <summary>
    /// White-filled box behind the label; its border colour is transparent unless DrawBorder is
    /// set. It is added after the dimension line and before the text.
    /// </summary>
    private readonly StrokeAndFillStyle _textBoundaryPen;
    private readonly string _unitDescriptionText;

    /// <summary>
    /// In both orientations _arrX is the arrowhead length along the line and _arrY is its
    /// half-width across it, so each head is 5 px long and 4 px wide before pen width is added.
    /// </summary>
    private readonly int _arrX = 5;
    private readonly int _arrY = 2;

    private Dimensioning (
        Chart chart,
        DimensioningSettings settings)
    {
        _pen = settings.DimensionsPen;
        _canvas = chart.Canvas;
        _settings = settings;

        _unitDescriptionText = UnitConverter.UnitTypeToDescriptionText (settings.CommonUnits);
        // Stroke and fill share the dimension pen colour, so the arrowheads render as solid
        // triangles.
        _arrowPen = GfxFactory.StrokeAndFillStyle (_pen.Width, _pen.StrokeColor, _pen.StrokeColor);
        // Takes its width from BoundaryPen but its colour from DimensionsPen.
        _boundaryPen = GfxFactory.StrokeAndFillStyle (
            settings.BoundaryPen.Width,
            _pen.StrokeColor,
            _pen.StrokeColor);

        _textBoundaryPen = GfxFactory.StrokeAndFillStyle (
            _pen.Width,
            settings.DrawBorder ? _settings.DimensionsPen.StrokeColor : Transparent,
            White);
    }

    /// <summary>
    /// Adds a horizontal or vertical dimension with bounding width and height.
    /// </summary>

    public static void Create (
        Chart chart,
        DimensioningSettings settings)
    {
        // The constructor is private, so this is the only way in, and drawing is never deferred.
        var dimensioning = new Dimensioning (chart, settings);
        dimensioning.Draw ();
    }

    /// <summary>
    /// Draws a horizontal or vertical dimension line with bounding width and height.
    /// </summary>

    public void Draw ()
    {
        var style = _settings.TextStyle;

        // If P1.x == P2.x, then we are drawing a vertical line

        if (_settings.P1.X - _settings.P2.X == 0)
        {
            // Identical points also take this branch and give a zero-length vertical dimension.
            DrawVerticalOne (ref style);
            return;
        }

        // If P1.y == P2.y, then we are drawing a horizontal line

        if (_settings.P1.Y - _settings.P2.Y == 0)
        {
            // Points that differ in both X and Y match neither branch, so nothing is drawn.
            DrawHorizontalOne (ref style);
        }
    }

    /// <summary>
    /// Converts the instance to a string.
    /// </summary>

    public override string ToString ()
    {
        // Unlike the drawn label, this uses the current culture and always shows two decimals.
        return $"P1{_settings.P1} > P2{_settings.P2}, {_settings.LabelContent:f2} {_unitDescriptionText}";
    }

    /// <summary>
    /// Draws a vertical dimension line with bounding width and height.
    /// </summary>

    private void DrawVerticalOne (ref TextStyle style)
    {
        string labelText = $"{GetPrecisionFormat (_settings.LabelContent)} {_unitDescriptionText}";

        var textSize = Chart.MeasureText (labelText, style);
        // A fractional pen width is truncated, so 1.5 becomes 1.
        int penWidth = (int)_pen.Width;

        // The offset never drops below half the label height, so the label box clears the measured
        // points. With the default 1 × 10 = 10 px and a 24 px tall label, half is 12 and 10 ≤ 12,
        // so the offset becomes 12. A 16 px label keeps 10.
        int offset =
            _settings.OffsetToReferenceLineInPx <= textSize.Height / 2f
            ? (int)(textSize.Height / 2f)
            : _settings.OffsetToReferenceLineInPx;

        // The vertical line sits offset px to the left of the measured points.
        int startX = _settings.P1.X - offset;
        int startY = _settings.P1.Y;
        int endX = _settings.P2.X - offset;
        int endY = _settings.P2.Y;

        // Top arrow tip is at startY + penWidth and its base is 5 px further along. With startY
        // 100 and pen width 1, the tip is at 101 and the base is at 106.
        int arrTop1Y = startY + _arrX + penWidth;
        // BottomArrowOffset shortens the line at P2 and pulls the end arrow back with it. Only the
        // vertical routine uses it.
        int arrTop2Y = endY - _arrX - penWidth - _settings.BottomArrowOffset;

        var arrTopPts = new MutablePoint2D[]
        {
            new MutablePoint2D (startX, startY + penWidth),
            new MutablePoint2D (startX + _arrY, arrTop1Y),
            new MutablePoint2D (startX - _arrY, arrTop1Y)
        };

        var arrTopEndPoints = new MutablePoint2D[]
        {
            new MutablePoint2D (endX, endY - penWidth - _settings.BottomArrowOffset),
            new MutablePoint2D (endX + _arrY, arrTop2Y),
            new MutablePoint2D (endX - _arrY, arrTop2Y)
        };

        _canvas.Childrens.Add (
            GfxFactory.Line (startX, startY, endX, endY - _settings.BottomArrowOffset, _settings.DimensionsPen));

        _canvas.Childrens.Add (GfxFactory.Polygon (arrTopPts, _arrowPen));
        _canvas.Childrens.Add (GfxFactory.Polygon (arrTopEndPoints, _arrowPen));

        int halfY = startY + (endY - startY) / 2;

        // A LabelWidth of 0 means the measured text width is used.
        float boundaryWidth = _settings.LabelWidth == 0 ? textSize.Width : _settings.LabelWidth;

        double x = startX - textSize.Width / 2f
            - Math.Ceiling (_settings.BoundaryPen.Width) * 2
            + Math.Ceiling (_settings.BoundaryPen.Width) * 2;

        float y = halfY - textSize.Height / 2f;

        // The box is turned on its side: text height wide and boundaryWidth tall, centred on the
        // line at its midpoint.
        _canvas.Childrens.Add (
            GfxFactory.Rectangle (startX - textSize.Height / 2f, halfY - boundaryWidth / 2f, textSize.Height, boundaryWidth, _textBoundaryPen));

        _canvas.Childrens.Add (GfxFactory.Text (labelText, x, y, boundaryWidth, style, true, null, textSize.Height));

        // Draw reference lines

        if (!_settings.DrawBoundaries)
        {
            return;
        }

        // Extension lines run horizontally from the dimension line back to P1.X at both ends,
        // since endX + offset equals P2.X, which equals P1.X.
        _canvas.Childrens.Add (GfxFactory.Line (startX, startY, endX + offset, startY, _boundaryPen));
        _canvas.Childrens.Add (GfxFactory.Line (startX, endY, endX + offset, endY, _boundaryPen));
    }

    /// <summary>
    /// Draws a horizontal dimension line with bounding width and height.
    /// </summary>

    private void DrawHorizontalOne (ref TextStyle style)
    {
        string labelText = $"{GetPrecisionFormat (_settings.LabelContent)} {_unitDescriptionText}";

        var textSize = Chart.MeasureText (labelText, style);
        int penWidth = (int)_pen.Width;

        int offset =
            _settings.OffsetToReferenceLineInPx <= textSize.Height / 2f
            ? (int)(textSize.Height / 2f)
            : _settings.OffsetToReferenceLineInPx;

        int startX = _settings.P1.X;
        // The horizontal line sits offset px below the measured points. P1.Y equals P2.Y here, so
        // startY and endY are the same.
        int startY = _settings.P1.Y + offset;
        int endX = _settings.P2.X;
        int endY = _settings.P2.Y + offset;

        // Arrow bases lie _arrX + penWidth inside each end, and the tips lie penWidth inside.
        int arrRightX = endX - _arrX - penWidth;
        int arrLeftX = startX + _arrX + penWidth;

        var arrRightXPts = new MutablePoint2D[]
        {
            new MutablePoint2D (endX - penWidth, endY),
            new MutablePoint2D (arrRightX, endY - _arrY),
            new MutablePoint2D (arrRightX, endY + _arrY)
        };

        var arrLeftXPts = new MutablePoint2D[]
        {
            new MutablePoint2D (startX + penWidth, startY),
            new MutablePoint2D (arrLeftX, endY - _arrY),
            new MutablePoint2D (arrLeftX, endY + _arrY)
        };

        _canvas.Childrens.Add (GfxFactory.Line (startX, startY, endX, endY, _settings.DimensionsPen));
        _canvas.Childrens.Add (GfxFactory.Polygon (arrLeftXPts, _arrowPen));
        _canvas.Childrens.Add (GfxFactory.Polygon (arrRightXPts, _arrowPen));

        // halfX is half the span, relative to startX. For P1.X 0, P2.X 200 and LabelWidth 60,
        // halfX is 100 and the box starts at x = 70.
        int halfX = (endX - startX) / 2;

        float boundaryWidth = _settings.LabelWidth == 0 ? textSize.Width : _settings.LabelWidth;
        float x = startX + halfX - boundaryWidth / 2f;
        float y = startY - textSize.Height / 2f;

        // The box starts one pen width left of the text and is widened by three pen widths.
        _canvas.Childrens.Add (
            GfxFactory.Rectangle (x - _textBoundaryPen.Width, startY - textSize.Height / 2f,
                                  boundaryWidth + _textBoundaryPen.Width * 3, textSize.Height, _textBoundaryPen));

        _canvas.Childrens.Add (GfxFactory.Text (labelText, x - _textBoundaryPen.Width, y, boundaryWidth, style, false, null, textSize.Height));

        // Draw reference lines

        if (!_settings.DrawBoundaries)
        {
            return;
        }

        // Vertical extension lines go up from the dimension line to the measured Y at each end.
        _canvas.Childrens.Add (GfxFactory.Line (startX, startY, startX, startY - offset, _boundaryPen));
        _canvas.Childrens.Add (GfxFactory.Line (endX, startY, endX, startY - offset, _boundaryPen));
    }

    /// <summary>
    /// Gets the precision format for the given double value.
    /// </summary>

    private string GetPrecisionFormat (double value)
    {
        // Above 100 no decimals are shown (123.456 → "123"). For feet, values up to 1 get two
        // decimals (0.5 → "0.50") and larger ones get one (12.34 → "12.3"). Invariant culture
        // keeps "." as the separator.
        if (value > 100)
        {
            return string.Format (CultureInfo.InvariantCulture, "{0:f0}", value);
        }

        // Special case for feet.

        if (_settings.CommonUnits == Core.Enums.CommonUnits.Feet)
        {
            if (!(value > 1))
            {
                return string.Format (CultureInfo.InvariantCulture, "{0:f2}", value);
            }

            return string.Format (CultureInfo.InvariantCulture, "{0:f1}", value);
        }

        // Other units use the default double formatting, so 3.25 prints as "3.25" with no fixed
        // precision.
        return string.Format (CultureInfo.InvariantCulture, "{0}", value);
    }

    /// <summary>
    /// Converts a unit type to a description text.
    /// </summary>

    private static class UnitConverter
    {
        /// <summary>
        /// Converts a unit type to a description text.
        /// </summary>

        public static string UnitTypeToDescriptionText (Core.Enums.CommonUnits commonUnits)
        {
            return commonUnits switch
            {
                Core.Enums.CommonUnits.Meters => "m",
                Core.Enums.CommonUnits.Feet => "ft",
                // Lux and FootCandle share the values of Meters and Feet, so their labels are "m" and "ft".
                _ => string.Empty
            };
        }
    }
}

/// <summary>
/// One dimension line from P1 to P2 (vertical when both X are equal, else horizontal), drawn
/// Rank × PixelScalePerRank px away from the measured points. Neither pen is set here; both must
/// be assigned before drawing.
/// </summary>
public class DimensioningSettings
{
    public DimensioningSettings (TextStyle style, Core.Enums.CommonUnits commonUnits)
    {
        // With these defaults the line sits 10 px from the measured points and the label box is 60
        // px.
        Rank = 1;
        LabelWidth = 60;
        TextStyle = style;
        DrawBorder = false;
        DrawBoundaries = false;
        PixelScalePerRank = 10;
        CommonUnits = commonUnits;
    }

    public int Rank { get; set; }
    public int PixelScalePerRank { get; set; }
    public MutablePoint2D P1 { get; set; } = new ();
    public MutablePoint2D P2 { get; set; } = new ();
    public int LabelWidth { get; set; }
    public double LabelContent { get; set; }
    public bool DrawBorder { get; set; }
    public bool DrawBoundaries { get; set; }
    public TextStyle TextStyle { get; set; }
    public Core.Enums.CommonUnits CommonUnits { get; set; }
    public int OffsetToReferenceLineInPx => Rank * PixelScalePerRank;
    public IStrokeStyle BoundaryPen { get; set; } = null!;
    public IStrokeStyle DimensionsPen { get; set; } = null!;

    /// <summary>
    /// In pixels; it is read only when drawing a vertical dimension.
    /// </summary>
    public int BottomArrowOffset { get; set; }
}
