/*
 * Draws a polar chart of a sky model's transmission values, either as one coloured, numbered disc
 * per sky patch or as a colour-interpolated image of the model's triangle mesh clipped to a
 * circle. Create sets the order: the legend height is measured first so the area of interest (AoI)
 * can be sized, then the legend, the patch view, the polar grid and the frame are drawn, each over
 * the previous layer. The constructor scales the sky model's values to percent once. Every colour
 * lookup and label then reads those percent values against the settings' colour table, whose
 * entries hold a colour, a lower bound and an exclusive upper bound.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Spectral_CIE;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using TextAlignment = Landeno.PhotometrySuite.Core.DataInterface.TextAlignment;
using TextStyle = Landeno.PhotometrySuite.Core.DataInterface.TextStyle;

namespace Landeno.PhotometrySuite.Charts.Tregenza;

/// <summary>
/// Chart that keeps its own sky model and text styles and rebuilds all drawing on each Create call.
/// </summary>
public class HemisphericalTransmissionChart : Chart, IHemisphericalTransmissionChart
{
    #region Constructor

    public HemisphericalTransmissionChart(HemisphericalTransmissionChartSettings settings) : base(new MessageHandler(), settings)
    {
        _settings = settings;
        // This overwrites the size on the caller's settings object, which the chart keeps by
        // reference, so every instance draws on a 600-unit canvas.
        _settings.Dimensions = new CanvasSize(600);
        // The sky model gets a copy of the caller's values, which the loop below scales to percent;
        // the settings keep their values for another chart.
        _skymodel = TregenzaSkyModel.Create((double[])settings.TransmissionValues.Clone());

        for (var i = 0; i < _skymodel.TransmissionValues.Length; i++)
        {
            // A fraction of 0.42 becomes 42, which matches the percent bounds in the colour table
            // and the whole-number labels.
            _skymodel.TransmissionValues[i] *= 100.0;
        }

        _textStyle = new TextStyle
        {
            FontName = _settings.FontName,
            FontSize = _settings.FontSizeHugeInPt,
            Background = StdBackground,
            FontColor = StdFontColor,
            FontWeight = FontWeight.Bold,
            TextAlignment = TextAlignment.Center,
            BoxOrigin = BoxOrigin.CenterOrigin
        };

        // The legend styles are copies, so the changes below leave _textStyle untouched.
        _legendHugeTextStyle = new TextStyle(_textStyle);
        // Setting the huge size again has no effect, because the copy already has it; the
        // alignment and origin changes are what make legend text start at its top-left point.
        _legendHugeTextStyle.FontSize = _settings.FontSizeHugeInPt;
        _legendHugeTextStyle.FontWeight = FontWeight.Regular;
        _legendHugeTextStyle.BoxOrigin = BoxOrigin.TopLeftCorner;
        _legendHugeTextStyle.TextAlignment = TextAlignment.Left;

        _legendSmallTextStyle = new TextStyle(_legendHugeTextStyle);
        _legendSmallTextStyle.FontSize = _settings.FontSizeSmallInPt;
    }

    #endregion

    #region Constants

    /// <summary>
    /// Fixed pixel length for the mesh's unit directions; it does not follow the radius that
    /// DrawCoordinateSystem derives from AoI.
    /// </summary>
    private const int ScaleFactor = 240;

    #endregion

    #region Properties

    private readonly TextStyle _legendHugeTextStyle;
    private readonly TextStyle _legendSmallTextStyle;
    private readonly HemisphericalTransmissionChartSettings _settings;
    private readonly TregenzaSkyModel _skymodel;
    private readonly TextStyle _textStyle;
    /// <summary>
    /// Receives each rasterized triangle's three screen points, and grows by one entry per mesh
    /// triangle on every CreateBackround call.
    /// </summary>
    private readonly List<MutablePoint2D[]> _triangles = [];

    #endregion

    #region IChart

    public override bool IsAvailable()
    {
        return true;
    }

    public override void ValidateAndThrow()
    {
    }

    /// <summary>
    /// The order matters: Canvas.PtToPx in GetLegendHeight needs the initialized canvas, and
    /// DrawLegend needs AoI, which GetCoordinateSystem sets. The grid and frame come last so they
    /// lie over the coloured patches.
    /// </summary>
    public override bool Create()
    {
        base.Create();
        InitializeCanvas();
        GetCoordinateSystem(GetLegendHeight());
        DrawLegend();

        if (_settings.DrawInterpolated)
        {
            // The clip radius equals the grid radius in DrawCoordinateSystem (Centre.X - 65), so
            // the interpolated image ends exactly at the outer circle.
            var path = GfxFactory.ClipPath("tregenza", GfxFactory.Circle(AoI.Centre, AoI.Centre.X - 65));
            var bmp = CreateBackround(AoI.Extension.Width, AoI.Extension.Height);
            Canvas.Childrens.Add(GfxFactory.Image(0, 0, AoI.Extension.Width, AoI.Extension.Height, bmp, path));
            // The image refers to the clip path, so the path is registered in the canvas
            // definitions as well as passed to the image.
            Canvas.Definitions.Add(path);
        }
        else
        {
            DrawCircleTransmissionDegrees(15);
        }

        DrawCoordinateSystem();
        DrawFrame();
        return true;
    }

    #endregion

    protected override void DrawLegend()
    {
        // Starts below the chart area, since GetCoordinateSystem shrank AoI by the legend height.
        var legendCursor = new MutablePoint2D(FrameDistance, AoI.Extension.Height + FrameDistance);
        if (_settings.ShowValueUnit)
        {
            legendCursor.Y += HalfLineSpacing;
            var textWidth = (AoI.Extension.Width - 2 * FrameDistance) / 2;
            Canvas.Childrens.Add(GfxFactory.Text(
                $"{_settings.TransmissionText} %",
                legendCursor.X, legendCursor.Y,
                textWidth,
                _legendHugeTextStyle));
        }

        if (_settings.ShowColourTable)
        {
            legendCursor.X = FrameDistance;
            legendCursor.Y += Canvas.PtToPx(_settings.FontSizeHugeInPt);
            // All boxes share one width, so the row spans about AoI.Centre.X pixels whatever the
            // number of entries.
            var colorBoxWidth = Convert.ToInt32(AoI.Centre.X / _settings.ColorTable.Count);
            for (var i = 0; i < _settings.ColorTable.Count; i++)
            {
                var rgAndPen = GetCircleBrushAndPen(_settings.ColorTable[i].Item2);
                // Using the fill colour for the stroke hides the outline, so adjacent boxes form
                // one continuous bar.
                rgAndPen.StrokeColor = rgAndPen.FillColor;
                Canvas.Childrens.Add(GfxFactory.Rectangle(
                    legendCursor.X + i * colorBoxWidth,
                    legendCursor.Y,
                    colorBoxWidth,
                    12,
                    rgAndPen));

                // Moves the cursor down to the label row for this box only; the subtraction at the
                // end of the loop restores it, so every box stays on the same row.
                legendCursor.Y += 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeSmallInPt);
                if (i == 0)
                {
                    Canvas.Childrens.Add(GfxFactory.Text(
                        string.Format(CultureInfo.InvariantCulture, "{0}",
                            _settings.ColorTable[i].Item2),
                        legendCursor.X + i * colorBoxWidth,
                        legendCursor.Y,
                        colorBoxWidth,
                        _legendSmallTextStyle));
                }
                else if (i == _settings.ColorTable.Count - 1)
                {
                    // The last box is labelled at both ends: its lower bound under its left edge
                    // and its upper bound one box width further right. The first and middle boxes
                    // show only their lower bound.
                    Canvas.Childrens.Add(GfxFactory.Text(
                        string.Format(CultureInfo.InvariantCulture, "{0}",
                            _settings.ColorTable[i].Item2),
                        legendCursor.X + i * colorBoxWidth,
                        legendCursor.Y,
                        colorBoxWidth,
                        _legendSmallTextStyle));
                    Canvas.Childrens.Add(GfxFactory.Text(
                        string.Format(CultureInfo.InvariantCulture, "{0}",
                            _settings.ColorTable[i].Item3),
                        legendCursor.X + i * colorBoxWidth + colorBoxWidth,
                        legendCursor.Y,
                        colorBoxWidth,
                        _legendSmallTextStyle));
                }
                else
                {
                    Canvas.Childrens.Add(GfxFactory.Text(
                        string.Format(CultureInfo.InvariantCulture, "{0}",
                            _settings.ColorTable[i].Item2),
                        legendCursor.X + i * colorBoxWidth,
                        legendCursor.Y,
                        colorBoxWidth,
                        _legendSmallTextStyle));
                }

                legendCursor.Y -= 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeSmallInPt);
            }
        }
    }

    protected override int GetLegendHeight()
    {
        // Returning 0 gives the whole canvas height to the chart area.
        if (!_settings.ShowLegend)
        {
            return 0;
        }

        var legendHeight = 0;

        if (_settings.ShowValueUnit)
        {
            // Example: with FrameDistance 10 and a huge font of 24 px, the unit row reserves 2 *
            // 10 + 24 = 44 px.
            legendHeight += 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeHugeInPt);
        }
        if (_settings.ShowColourTable)
        {
            // The 15 px covers the 12 px colour boxes plus a small gap.
            legendHeight += 15 + (2 * FrameDistance) + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        }
        return legendHeight;
    }

    protected override void GetCoordinateSystem(int legendHeight)
    {
        // The area keeps the full canvas width and sits at the top, with the legend strip left
        // below it.
        var extension = new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight);
        var position = new MutablePoint2D(0, 0);
        AoI = new AoI(extension, position, _settings.FrameWidth, _settings.DrawFrame);
    }

    protected override void DrawCoordinateSystem()
    {
        var textBoxWidth = 25;
        var circleCenterX = AoI.Centre.X;
        var circleCenterY = AoI.Centre.Y;
        // This radius must stay equal to the clip radius in Create, or the interpolated image and
        // the outer circle drift apart.
        var radius = circleCenterX - 65;

        var degreeTextStyle = new TextStyle(_textStyle);
        degreeTextStyle.FontWeight = FontWeight.Regular;
        degreeTextStyle.FontSize = _settings.FontSizeNormalInPt;
        var circleStroke =
            GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth, LandenoColors.Black, StdTransparent);
        Canvas.Childrens.Add(GfxFactory.Circle(circleCenterX, circleCenterY, radius, circleStroke));


        // Draws 24 spokes, one every 15°. The negated angle turns the direction counterclockwise
        // on a y-down canvas, so 90° points upward, and 0° points right.
        for (var degrees = 0; degrees < 24; ++degrees)
        {
            var lineAngle = degrees * 15.0;
            // The vector is normalized, so the 45° polar angle only keeps the length non-zero;
            // scaling it by radius puts p0 on the outer circle.
            var vec = GetProjectedVector(-lineAngle.ToRadian(), 45.0.ToRadian());
            vec.Scale(radius);
            var p0 = new MutablePoint2D(
                Convert.ToInt32(circleCenterX + vec.X),
                Convert.ToInt32(circleCenterY + vec.Y));
            // Ticks at multiples of 30° extend 5 % beyond the circle, the others 2 %.
            vec.Scale(degrees % 2 == 0 ? 1.05 : 1.02);
            var p1 = new MutablePoint2D(
                Convert.ToInt32(circleCenterX + vec.X),
                Convert.ToInt32(circleCenterY + vec.Y));
            Canvas.Childrens.Add(GfxFactory.Line(p0, p1, circleStroke));
            if (degrees % 2 != 0)
            {
                continue;
            }
            // The label sits at 1.05 * 1.05 = 1.1025 times the radius, just past the end of its
            // long tick.
            vec.Scale(1.05);
            var p2 = new MutablePoint2D(
                Convert.ToInt32(circleCenterX + vec.X),
                Convert.ToInt32(circleCenterY + vec.Y));
            Canvas.Childrens.Add(GfxFactory.Text(
                string.Format(CultureInfo.InvariantCulture, "{0:F0}°", degrees * 15),
                p2.X, p2.Y,
                textBoxWidth,
                degreeTextStyle));
        }

        // Rings are spaced evenly. The loop stops one ring short of the full radius, which the
        // outer circle already covers, and its first ring has radius 0.
        var radiusIncrease = radius / _settings.ThetaValues.Length;
        for (var i = 0; i < _settings.ThetaValues.Length; i++)
        {
            Canvas.Childrens.Add(GfxFactory.Circle(circleCenterX, circleCenterY, radiusIncrease * i, circleStroke));
        }

        Canvas.Childrens.Add(GfxFactory.Line(circleCenterX, circleCenterY, circleCenterX + radius, circleCenterY,
            circleStroke));

        Canvas.Childrens.Add(GfxFactory.Line(circleCenterX, circleCenterY, circleCenterX, circleCenterY + 5,
            circleStroke));
        Canvas.Childrens.Add(GfxFactory.Text("0°",
            circleCenterX, circleCenterY + 8, textBoxWidth,
            _textStyle));
        // The 30°, 60° and 90° labels sit on the third, sixth and ninth ring, so they read
        // correctly when ThetaValues holds nine entries.
        Canvas.Childrens.Add(GfxFactory.Text("30°",
            circleCenterX + 3 * radiusIncrease, circleCenterY + 8,
            textBoxWidth,
            _textStyle));
        Canvas.Childrens.Add(GfxFactory.Text("60°",
            circleCenterX + 6 * radiusIncrease, circleCenterY + 8,
            textBoxWidth,
            _textStyle));
        Canvas.Childrens.Add(GfxFactory.Text("90°",
            circleCenterX + 9 * radiusIncrease, circleCenterY + 8,
            textBoxWidth,
            _textStyle));
    }

    /// <summary>
    /// Walks the first eight rings of the sky model and places PhiPerCircle[i] discs evenly around
    /// ring i. A ring's distance from the centre is i * radius * 2.2 pixels (0, 33, 66 … 231 for
    /// radius 15), not its polar angle. colorTableIndex counts patches in ring order, so
    /// TransmissionValues must list patches ring by ring and hold at least the sum of the eight
    /// PhiPerCircle counts.
    /// </summary>
    private void DrawCircleTransmissionDegrees(double radius)
    {
        var colorTableIndex = 0;
        for (var i = 0; i < 8; i++)
        {
            var angleIncrease = 360.0 / _skymodel.PhiPerCircle[i];
            for (var j = 0; j < _skymodel.PhiPerCircle[i]; j++)
            {
                var angle = j * angleIncrease;
                var vec = GetProjectedVector(-angle.ToRadian(), _skymodel.ThetaAngles[i].ToRadian());
                vec.Scale(i * radius * 2.2);
                var rgAndPen = GetCircleBrushAndPen(_skymodel.TransmissionValues[colorTableIndex]);
                var p0 = new MutablePoint2D(Convert.ToInt32(AoI.Centre.X + vec.X),
                    Convert.ToInt32(AoI.Centre.Y + vec.Y));
                Canvas.Childrens.Add(GfxFactory.Circle(p0, radius, rgAndPen));
                // The label and the colour both read the sky model's percent values.
                Canvas.Childrens.Add(GfxFactory.Text(
                    string.Format(CultureInfo.InvariantCulture, "{0:F0}",
                        _skymodel.TransmissionValues[colorTableIndex]),
                    p0.X, p0.Y,
                    radius,
                    _textStyle));
                ++colorTableIndex;
            }
        }
    }

    /// <summary>
    /// Math.Round rounds halves to even, so 10.5 becomes 10. A value falls in an entry when lower
    /// &lt;= value &lt; upper, and when entries overlap the last match wins. Example: with bounds
    /// 0–10 and 10–20, 9.6 rounds to 10 and takes the second colour. A value outside every entry
    /// leaves the disc transparent.
    /// </summary>
    private StrokeAndFillStyle GetCircleBrushAndPen(double value)
    {
        var roundedValue = Math.Round(value);

        var fillColor = LandenoColors.Transparent;
        foreach (var item in _settings.ColorTable.Where(t => roundedValue >= t.Item2 && roundedValue < t.Item3))
        {
            fillColor = item.Item1;
        }

        // Every disc gets the same frame-coloured outline; only the fill depends on the value.
        return GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth, Settings.FrameColor, fillColor);
    }

    /// <summary>
    /// Renders the mesh into a width * height pixel buffer indexed as y * width + x, starting from
    /// white so pixels outside every triangle stay white. Each triangle's corner colours come from
    /// the percent values of the patches it indexes.
    /// </summary>
    private byte[] CreateBackround(int width, int height)
    {
        var bmp = new LandenoColor[width * height];
        var bgColor = LandenoColors.White;
        for (var i = 0; i < bmp.Length; i++)
        {
            bmp[i] = bgColor;
        }

        foreach (var t in _skymodel.Mesh)
        {
            var vertexColor = new LandenoColor[3];
            vertexColor[0] = GetColor(_skymodel.TransmissionValues[t.Indexes[0]]);
            vertexColor[1] = GetColor(_skymodel.TransmissionValues[t.Indexes[1]]);
            vertexColor[2] = GetColor(_skymodel.TransmissionValues[t.Indexes[2]]);

            var p0 = new MutablePoint2D[3];
            {
                // The direction's x and y are scaled to pixels and offset by the chart centre; z
                // is dropped, which projects the direction straight down onto the disc.
                var vertexX = t.Directions[t.Indexes[0]].X * (double)ScaleFactor;
                var vertexY = t.Directions[t.Indexes[0]].Y * (double)ScaleFactor;
                p0[0] = new MutablePoint2D(Convert.ToInt32(vertexX) + AoI.Centre.X,
                    Convert.ToInt32(vertexY) + AoI.Centre.Y);
            }
            {
                var vertexX = t.Directions[t.Indexes[1]].X * (double)ScaleFactor;
                var vertexY = t.Directions[t.Indexes[1]].Y * (double)ScaleFactor;
                p0[1] = new MutablePoint2D(Convert.ToInt32(vertexX) + AoI.Centre.X,
                    Convert.ToInt32(vertexY) + AoI.Centre.Y);
            }
            {
                var vertexX = t.Directions[t.Indexes[2]].X * (double)ScaleFactor;
                var vertexY = t.Directions[t.Indexes[2]].Y * (double)ScaleFactor;
                p0[2] = new MutablePoint2D(Convert.ToInt32(vertexX) + AoI.Centre.X,
                    Convert.ToInt32(vertexY) + AoI.Centre.Y);
            }

            // Triangles are drawn in mesh order, so where two overlap the later one's pixels
            // remain.
            RasterizeTriangle(ref p0[0], ref vertexColor[0], ref p0[1], ref vertexColor[1], ref p0[2],
                ref vertexColor[2],
                bmp, width, height);
            _triangles.Add(p0);
        }
        return BitmapFactory.GetBitmapFromPixelAsByteArray(width, height, bmp);
    }

    /// <summary>
    /// Fills a triangle by testing every pixel of its bounding box against the three edge functions
    /// and blends the corner colours by those weights. The same edge values serve as the inside
    /// test and as barycentric weights: a pixel exactly at v0 has w1 = w2 = 0 and w0 = wf, so it
    /// gets c0 unchanged.
    /// </summary>
    private void RasterizeTriangle(ref MutablePoint2D v0, ref LandenoColor c0, ref MutablePoint2D v1,
        ref LandenoColor c1, ref MutablePoint2D v2, ref LandenoColor c2, LandenoColor[] bmp, int width, int height)
    {
        var c0R = c0.Red;
        var c0G = c0.Green;
        var c0B = c0.Blue;
        var c1R = c1.Red;
        var c1G = c1.Green;
        var c1B = c1.Blue;
        var c2R = c2.Red;
        var c2G = c2.Green;
        var c2B = c2.Blue;
        // Compute triangle bounding box
        var minX = Math.Min(Math.Min(v0.X, v1.X), v2.X);
        var minY = Math.Min(Math.Min(v0.Y, v1.Y), v2.Y);
        var maxX = Math.Max(Math.Max(v0.X, v1.X), v2.X);
        var maxY = Math.Max(Math.Max(v0.Y, v1.Y), v2.Y);
        // Clip against screen bounds
        minX = Math.Max(minX, 0);
        minY = Math.Max(minY, 0);
        maxX = Math.Min(maxX, width - 1);
        maxY = Math.Min(maxY, height - 1);

        var p = new MutablePoint2D(minX, minY);

        // y and p.Y advance together: the edge functions read p, while the buffer index reads y.
        for (var y = p.Y; y < maxY; y++)
        {
            for (; p.X < maxX; p.X++)
            {
                // Determine barycentric coordinates
                var w0 = GetTriangleOrientation(ref v1, ref v2, ref p);
                var w1 = GetTriangleOrientation(ref v2, ref v0, ref p);
                var w2 = GetTriangleOrientation(ref v0, ref v1, ref p);
                // wf is twice the triangle's signed area, the same for every pixel, so dividing by
                // it turns the edge values into weights that sum to 1.
                var wf = w0 + w1 + w2;

                var red = MathToolBox.Clamp(
                    (float)(c0R * w0 / wf + c1R * w1 / wf + c2R * w2 / wf), 0, 255);
                var green = MathToolBox.Clamp(
                    (float)(c0G * w0 / wf + c1G * w1 / wf + c2G * w2 / wf), 0, 255);
                var blue = MathToolBox.Clamp(
                    (float)(c0B * w0 / wf + c1B * w1 / wf + c2B * w2 / wf), 0, 255);

                // Packs the colour as opaque ARGB with alpha 255 in the top byte, then red, green
                // and blue.
                var color = new LandenoColor(
                    255u << 24 |
                    (uint)(byte)red << 16 |
                    (uint)(byte)green << 8 |
                    (byte)blue);

                // If point is inside triangle, draw it.
                if (w0 >= 0 && w1 >= 0 && w2 >= 0)
                    bmp[y * width + p.X] = color;
            }
            // p.X is shared by the inner loop, so it must go back to the left edge before the next
            // row.
            p.X = minX;
            p.Y++;
        }
    }

    /// <summary>
    /// Uses the same rounding and range rule as GetCircleBrushAndPen, but a value outside every
    /// entry falls back to white, which blends with the white background instead of leaving a gap.
    /// </summary>
    private LandenoColor GetColor(double value)
    {
        var roundedValue = Math.Round(value);

        var fillColor = LandenoColors.White;
        foreach (var item in _settings.ColorTable.Where(t => roundedValue >= t.Item2 && roundedValue < t.Item3))
        {
            fillColor = item.Item1;
        }

        return fillColor;
    }

    /// <summary>
    /// Takes a direction in spherical angles and keeps only its horizontal part. After
    /// normalization its length is 1 for any polar angle strictly between 0° and 180°. Example: phi
    /// 0 gives (1, 0, 0).
    /// </summary>
    private Vector3D GetProjectedVector(double phiInRad, double thetaInRad)
    {
        var r = Math.Sin(thetaInRad);
        return Vector3D.Normalize(new Vector3D(
            r * Math.Cos(phiInRad),
            r * Math.Sin(phiInRad),
            0.0));
    }

    /// <summary>
    /// Cross product of v0→v1 and v0→v2, which is twice the signed area of the triangle. Its sign
    /// tells which side of the edge v0–v1 the point v2 lies on, and it is zero when the three
    /// points are collinear. Example: (0,0), (1,0), (0,1) give 1 * 1 - 0 * 0 = 1.
    /// </summary>
    private int GetTriangleOrientation(ref MutablePoint2D v0, ref MutablePoint2D v1, ref MutablePoint2D v2)
    {
        return (v1.X - v0.X) * (v2.Y - v0.Y) - (v1.Y - v0.Y) * (v2.X - v0.X);
    }
}
