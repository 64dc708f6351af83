/*
 * Draws a dimension annotation onto a chart canvas: a line parallel to the measured segment, an
 * arrowhead at each end, a boxed value-and-unit label, and optionally extension lines back to the
 * measured points. Create builds an instance, whose constructor derives the pens from the
 * settings, and then calls Draw. Draw picks the vertical or horizontal routine from P1 and P2.
 * DimensioningSettings carries the points, value, unit, pens and layout options that these
 * routines read.
 */
using System;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Charts.Basics;

/*********************************************/
/*                DIMENSIONING               */
/*********************************************/


internal class Dimensioning {

    public static void Create(Chart chart, DimensioningSettings settings) {
        var dim = new Dimensioning(chart, settings);
        dim.Draw();
    }

    private readonly IStrokeAndFillStyle _arrowPen;
    private readonly int _arrX = 5;
    private readonly int _arrY = 2;
    private readonly IStrokeAndFillStyle _boundaryPen;
    private readonly IViewport _canvas;
    private readonly GfxFactory _gfx;
    private readonly IStrokeStyle _pen;
    private readonly DimensioningSettings _settings;
    private readonly IStrokeAndFillStyle _textBoundaryPen;
    private readonly string _unitDescriptionText;

    private Dimensioning(Chart chart, DimensioningSettings settings) {
        _pen = settings.DimensionsPen;
        _gfx = chart.Gfx;
        _canvas = chart.Canvas;
        _settings = settings;
        _unitDescriptionText = UnitConverter.UnitTypeToDescriptionText(settings.CommonUnits);
        _arrowPen = chart.Gfx.StrokeAndFillStyle(_pen.Width, _pen.StrokeColor, _pen.StrokeColor);
        // The boundary pen takes its width from BoundaryPen but its colour from DimensionsPen, so
        // extension lines always match the dimension line's colour.
        _boundaryPen = chart.Gfx.StrokeAndFillStyle(settings.BoundaryPen.Width, _pen.StrokeColor, _pen.StrokeColor);
        // The label box is always filled white; its outline is visible only when DrawBorder is set
        // and is transparent otherwise.
        _textBoundaryPen = chart.Gfx.StrokeAndFillStyle(
            _pen.Width,
            settings.DrawBorder ? _settings.DimensionsPen.StrokeColor : LandenoColors.Transparent,
            LandenoColors.White
        );
    }

    public void Draw() {
        var style = _settings.TextStyle;

        // Equal X means a vertical segment and equal Y a horizontal one; a diagonal P1–P2 matches
        // neither branch and draws nothing.
        if (_settings.P1.X - _settings.P2.X == 0) {
            DrawVerticalOne(ref style);
        }
        else if (_settings.P1.Y - _settings.P2.Y == 0) {
            DrawHorizontalOne(ref style);
        }
    }

    public override string ToString() {
        // Always uses two decimals, unlike the label, which goes through GetPrecisionFormat.
        return $"P1{_settings.P1} > P2{_settings.P2}, {_settings.LabelContent:f2} {_unitDescriptionText}";
    }

    private void DrawVerticalOne(ref TextStyle style) {
        string text = $"{GetPrecisionFormat(_settings.LabelContent)} {_unitDescriptionText}";
        var size = Chart.MeasureText(text, style);
        int dimPenWidth = (int)_pen.Width;
        // The offset is at least half the label height so the label box clears the measured edge;
        // e.g. a 14 px label with Rank 0 gives offset 7, while Rank 1 at 10 px per rank gives 10.
        int offset = _settings.OffsetToReferenceLineInPx <= size.Height / 2f ? (int)(size.Height / 2f) : _settings.OffsetToReferenceLineInPx;
        int x1 = _settings.P1.X - offset;
        int y1 = _settings.P1.Y;
        int x2 = _settings.P2.X - offset;
        int y2 = _settings.P2.Y;
        // xa1 and xa2 hold the y positions of the arrowhead bases: the tips sit one pen width
        // inside the ends, and the bases lie another 5 px further in.
        int xa1 = y1 + _arrX + dimPenWidth;
        // BottomArrowOffset pulls the lower end up, and the line end at 86 and the arr2 tip are
        // moved by the same amount so they stay joined.
        int xa2 = y2 - _arrX - dimPenWidth - _settings.BottomArrowOffset;

        var arr1 = new[] {
            new Point2D(x1, y1 + dimPenWidth),
            new Point2D(x1 + _arrY, xa1),
            new Point2D(x1 - _arrY, xa1)
        };
        var arr2 = new[] {
            new Point2D(x2, y2 - dimPenWidth - _settings.BottomArrowOffset),
            new Point2D(x2 + _arrY, xa2),
            new Point2D(x2 - _arrY, xa2)
        };

        _canvas.Childrens.Add(_gfx.Line(x1, y1, x2, y2 - _settings.BottomArrowOffset, _settings.DimensionsPen));
        _canvas.Childrens.Add(_gfx.Polygon(arr1, _arrowPen));
        _canvas.Childrens.Add(_gfx.Polygon(arr2, _arrowPen));

        int middle = y1 + (y2 - y1) / 2;
        float w = _settings.LabelWidth == 0 ? size.Width : _settings.LabelWidth;
        double x = x1 - size.Width / 2f - Math.Ceiling(_settings.BoundaryPen.Width) * 2;

        // Width and height are passed as size.Height and w, so the box's long side runs along the
        // vertical line, centred on its midpoint.
        _canvas.Childrens.Add(_gfx.Rectangle(x, middle - w / 2f, size.Height, w, _textBoundaryPen));
        _canvas.Childrens.Add(_gfx.Text(text, x, middle - size.Height / 2f, w, style, true, null, size.Height));

        if (!_settings.DrawBoundaries) return;

        // x2 + offset equals P2.X, which equals P1.X here, so each extension line runs from the
        // dimension line back to the measured points' x.
        _canvas.Childrens.Add(_gfx.Line(x1, y1, x2 + offset, y1, _boundaryPen));
        _canvas.Childrens.Add(_gfx.Line(x1, y2, x2 + offset, y2, _boundaryPen));
    }

    private void DrawHorizontalOne(ref TextStyle style) {
        string text = $"{GetPrecisionFormat(_settings.LabelContent)} {_unitDescriptionText}";
        var size = Chart.MeasureText(text, style);
        int dimPenWidth = (int)_pen.Width;
        int offset = _settings.OffsetToReferenceLineInPx <= size.Height / 2f ? (int)(size.Height / 2f) : _settings.OffsetToReferenceLineInPx;
        int x1 = _settings.P1.X;
        // The line is moved down by offset, since y grows downward on this canvas as the vertical
        // branch's arrows show.
        int y1 = _settings.P1.Y + offset;
        int x2 = _settings.P2.X;
        int y2 = _settings.P2.Y + offset;
        int xa1 = x2 - _arrX - dimPenWidth;
        int xa2 = x1 + _arrX + dimPenWidth;

        var arr1 = new[] {
            new Point2D(x2 - dimPenWidth, y2),
            new Point2D(xa1, y2 - _arrY),
            new Point2D(xa1, y2 + _arrY)
        };
        var arr2 = new[] {
            new Point2D(x1 + dimPenWidth, y1),
            new Point2D(xa2, y2 - _arrY),
            new Point2D(xa2, y2 + _arrY)
        };

        _canvas.Childrens.Add(_gfx.Line(x1, y1, x2, y2, _settings.DimensionsPen));
        _canvas.Childrens.Add(_gfx.Polygon(arr2, _arrowPen));
        _canvas.Childrens.Add(_gfx.Polygon(arr1, _arrowPen));

        // middle is half the length relative to x1, and the label is centred on it; e.g. x1 = 100,
        // x2 = 300 and w = 60 give x = 170.
        int middle = (x2 - x1) / 2;
        float w = _settings.LabelWidth == 0 ? size.Width : _settings.LabelWidth;
        float x = x1 + middle - w / 2f;
        float y = y1 - size.Height / 2f;

        _canvas.Childrens.Add(_gfx.Rectangle(x, y, w, size.Height, _textBoundaryPen));
        _canvas.Childrens.Add(_gfx.Text(text, x, y, w, style, false, null, size.Height));

        if (!_settings.DrawBoundaries) return;

        // Each extension line rises from the dimension line by offset, ending at the measured
        // points' y.
        _canvas.Childrens.Add(_gfx.Line(x1, y1, x1, y1 - offset, _boundaryPen));
        _canvas.Childrens.Add(_gfx.Line(x2, y1, x2, y1 - offset, _boundaryPen));
    }

    // values > 100 get formated without decimal place; in feet, values between 1 and 100 to 1 and
    // values below 1 to 2 decimal places.
    private string GetPrecisionFormat(double value) {
        // Examples: 250.4 gives "250"; in feet 12.34 gives "12.3" and 0.456 gives "0.46". Other
        // units at 100 or less are printed with full default precision.
        if (value > 100) return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:f0}", value);
        if (_settings.CommonUnits == CommonUnits.Feet) {
            return value > 1 ?
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:f1}", value) :
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:f2}", value);
        }

        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", value);
    }

    static class UnitConverter {
        public static string UnitTypeToDescriptionText(CommonUnits commonUnits) {
            return commonUnits switch {
                CommonUnits.Metre => "m",
                CommonUnits.Feet => "ft",
                CommonUnits.Lux => "lx",
                CommonUnits.Footcandle => "fc",
                _ => string.Empty
            };
        }
    }
}

/// <summary>
/// Holds the inputs for one dimension annotation. The constructor sets rank 1 at 10 px per rank, a
/// label width of 60, and no border or boundaries. P1, P2, LabelContent and both pens have to be
/// set before drawing, since Dimensioning reads them directly.
/// </summary>
internal class DimensioningSettings {
    public DimensioningSettings(TextStyle style, CommonUnits commonUnits) {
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
    public Point2D P1 { get; set; }
    public Point2D P2 { get; set; }
    /// <summary>
    /// Zero makes the routines use the measured text width instead.
    /// </summary>
    public int LabelWidth { get; set; }
    public double LabelContent { get; set; }
    public bool DrawBorder { get; set; }
    public bool DrawBoundaries { get; set; }
    public TextStyle TextStyle { get; set; }
    public CommonUnits CommonUnits { get; set; }
    /// <summary>
    /// Distance from the measured points to the dimension line; with the defaults it is 1 × 10 = 10
    /// px, raised to half the label height if that is larger.
    /// </summary>
    public int OffsetToReferenceLineInPx => Rank * PixelScalePerRank;
    public IStrokeStyle BoundaryPen { get; set; }
    public IStrokeStyle DimensionsPen { get; set; }
    public int LeftArrowOffset { get; set; }
    public int RightArrowOffset { get; set; }
    public int TopArrowOffset { get; set; }
    public int BottomArrowOffset { get; set; }
}
