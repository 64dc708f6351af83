/*
 * Draws a line plot into a chart's canvas by converting plot data into graphics elements from
 * GfxFactory. The constructor keeps the chart's area of interest (Aoi), its canvas and four text
 * styles. Curves, sample markers, grid lines and axis labels then come from separate public Render
 * methods. Each of them only appends elements to the canvas Childrens collection, so elements are
 * added in the order a caller invokes the methods. Curves and sample markers convert data values
 * to pixels with the same formula, which GetPointsForCurve also exposes to callers.
 */
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Models;
using System;
using System.Globalization;
using System.Linq;

namespace Landeno.PhotometrySuite.Charts.Basics
{
    public class LinePlotChart
    {
        /// <summary>
        /// Taken from chart.Canvas in the constructor; every element this class draws is added to
        /// its Childrens.
        /// </summary>
        private readonly IViewport _canvas;
        private readonly TextStyle _centerLegendHugeStyle;
        private readonly TextStyle _centerLegendStyle;
        private readonly Chart _chart;
        private readonly TextStyle _leftLegendStyle;
        private readonly TextStyle _rightLegendStyle;
        private readonly LinePlotSettings _settings;

        /// <summary>
        /// Aoi is read once here, so later changes to chart.AoI do not affect an instance that has
        /// already been built.
        /// </summary>
        public LinePlotChart(Chart chart, LinePlot plot, LinePlotSettings settings)
        {
            Plot = plot;
            Aoi = chart.AoI;

            _chart = chart;
            _canvas = chart.Canvas;
            _settings = settings;

            _leftLegendStyle = new TextStyle()
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                Background = LandenoColors.Transparent,
                FontColor = LandenoColors.Black,
                FontWeight = FontWeight.Regular,
                TextAlignment = TextAlignment.Left,
                BoxOrigin = BoxOrigin.BottomRight
            };

            // Each later style starts from an earlier one through the TextStyle(TextStyle)
            // constructor and sets only its anchor, alignment or size, so font name, colours and
            // weight are defined once, on the left style.
            _rightLegendStyle = new TextStyle(_leftLegendStyle);
            _rightLegendStyle.BoxOrigin = BoxOrigin.BottomLeft;
            _rightLegendStyle.TextAlignment = TextAlignment.Right;

            _centerLegendStyle = new TextStyle(_leftLegendStyle);
            _centerLegendStyle.BoxOrigin = BoxOrigin.TopLeft;
            _centerLegendStyle.TextAlignment = TextAlignment.Center;

            _centerLegendHugeStyle = new TextStyle(_centerLegendStyle);
            _centerLegendHugeStyle.FontSize = _settings.FontSizeHugeInPt;
        }

        public AoI Aoi { get; }
        public LinePlot Plot { get; }

        public void RenderCurves()
        {
            foreach (Curve curve in Plot.Curves)
            {
                double penWitdh = curve.Style.Width;
                StrokeAndFillStyle curveStyle = GfxFactory.StrokeAndFillStyle(penWitdh, curve.Style.StrokeColor, curve.Style.FillColor);
                // Polylines get a transparent fill so an open curve is drawn only as a stroke;
                // polygons use the curve's own fill colour.
                StrokeAndFillStyle lineStyle = GfxFactory.StrokeAndFillStyle(penWitdh, curve.Style.StrokeColor, LandenoColors.Transparent);

                if (curve.IsPolygon)
                    _canvas.Childrens.Add(GfxFactory.Polygon(GetPointsForCurve(curve), curveStyle));
                else _canvas.Childrens.Add(GfxFactory.Polyline(GetPointsForCurve(curve), lineStyle));
            }
        }

        public void RenderLegend(int reservedHeight)
        {
            int centerX = Aoi.Centre.X;
            int px = _canvas.PtToPx(_settings.FontSizeNormalInPt);
            // Puts the abscissa title one normal-size text height above the reserved bottom band,
            // e.g. ViewBoxHeight 600, px 16 and reservedHeight 40 give py 544.
            double py = _canvas.ViewBoxHeight - px - reservedHeight;

            RenderMajorAxisLegend(Plot.MajorAxis);
            RenderAbcissaLegend(Plot.Abcissa);

            _canvas.Childrens.Add(GfxFactory.Text(_settings.TextForAbcissa, centerX, py, Aoi.Extension.Width, _centerLegendHugeStyle, false));
            _canvas.Childrens.Add(GfxFactory.Text(_settings.TextForMajorAxis, px, Aoi.Centre.Y, Aoi.Extension.Height, _centerLegendHugeStyle, true));
        }

        public void RenderPoints()
        {
            double xFactor = Aoi.Extension.Width / Plot.Abcissa.Range;
            double yFactor = Aoi.Extension.Height / Plot.MajorAxis.Range;
            foreach (LinePlotSample point in Plot.Points)
            {
                StrokeAndFillStyle curveStyle = GfxFactory.StrokeAndFillStyle(_settings.SamplePenWidth, point.Colour, point.Colour);
                // Value-to-pixel mapping: with width 400, range 10 and MinLimit 0, xFactor is 40,
                // so X = 3 lands 120 px right of Aoi.Origin.X. Convert.ToInt32 rounds halves to
                // even, so 2.5 becomes 2.
                int x = Aoi.Origin.X + Convert.ToInt32((point.X - Plot.Abcissa.MinLimit) * xFactor);
                // Y is flipped: subtracting from the area height makes larger values appear higher
                // on screen.
                int y = Aoi.Extension.Height - Convert.ToInt32((point.Y - Plot.MajorAxis.MinLimit) * yFactor);
                if (point.SampleVisualisation != SampleVisualisation.DoNotShow)
                {
                    if (point.SampleVisualisation == SampleVisualisation.ShowAsBigCross)
                    {
                        // The ShowAsBigCross value draws a circle of size 3 at the sample, not
                        // crossing lines.
                        _canvas.Childrens.Add(GfxFactory.Circle(x, y, 3, curveStyle));
                    }
                    else if (point.SampleVisualisation == SampleVisualisation.ShowAsSmallCross)
                    {
                        // Both strokes run from 5 px before the sample to 4 px after it, so the
                        // marker is one pixel off-centre.
                        _canvas.Childrens.Add(GfxFactory.Line(x - 5, y, x + 4, y, curveStyle));
                        _canvas.Childrens.Add(GfxFactory.Line(x, y - 5, x, y + 4, curveStyle));
                    }
                    else
                    {
                        // Any other visible mode draws guide lines. The horizontal one runs from 8
                        // px right of the sample to 8 px left of Aoi.LeftCorner.X. The vertical
                        // one runs from 8 px above the sample to 8 px past Aoi.RightCorner.Y.
                        _canvas.Childrens.Add(GfxFactory.Line(x + 8, y, Aoi.LeftCorner.X - 8, y, curveStyle));
                        _canvas.Childrens.Add(GfxFactory.Line(x, y - 8, x, Aoi.RightCorner.Y + 8, curveStyle));
                    }
                }
            }
        }

        public void RenderCoordinateSystem()
        {
            IStrokeStyle strokeStyleForHlines = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            // Grid lines are drawn for every substep. StepCount 5 with Substeps 2 gives 10 lines;
            // if either is 0, the loop does not run and no line is drawn.
            int stepCountInY = Plot.MajorAxis.StepCount * Plot.MajorAxis.Substeps;
            // Multiplying by 1.0 makes the division floating point, so the spacing is not
            // truncated.
            double lineSpacingInY = Aoi.Extension.Height / (stepCountInY * 1.0);
            // Starting at 1 skips y = 0. Rows are drawn at y = spacing·i with no Aoi offset, e.g.
            // 30 to 300 for height 300 and 10 steps.
            for (int i = 1; i <= stepCountInY; i++)
            {
                int y = Convert.ToInt32(i * lineSpacingInY);
                _canvas.Childrens.Add(GfxFactory.Line(Aoi.LeftCorner.X, y, Aoi.RightCorner.X, y, strokeStyleForHlines));
            }

            int stepCountInX = Plot.Abcissa.StepCount * Plot.Abcissa.Substeps;
            double lineSpacingInX = Aoi.Extension.Width / (stepCountInX * 1.0);
            // Starting at 0 includes the left edge, and each x is shifted by Aoi.LeftCorner.X.
            for (int i = 0; i <= stepCountInX; i++)
            {
                int x = Convert.ToInt32(i * lineSpacingInX) + Aoi.LeftCorner.X;
                _canvas.Childrens.Add(GfxFactory.Line(x, Aoi.LeftCorner.Y, x, Aoi.RightCorner.Y, strokeStyleForHlines));
            }
        }

        public MutablePoint2D[] GetPointsForCurve(Curve curve)
        {
            double xFactor = Aoi.Extension.Width / Plot.Abcissa.Range;
            double yFactor = Aoi.Extension.Height / Plot.MajorAxis.Range;

            // Returns one point per sample, in sample order, using the same mapping as
            // RenderPoints.
            return curve.Samples
                .Select(s => new { s, pX = Aoi.Origin.X + Convert.ToInt32((s.X - Plot.Abcissa.MinLimit) * xFactor) })
                .Select(a => new { a, pY = Aoi.Extension.Height - Convert.ToInt32((a.s.Y - Plot.MajorAxis.MinLimit) * yFactor) })
                .Select(a => new MutablePoint2D(a.a.pX, a.pY))
                .ToArray();
        }

        private void RenderMajorAxisLegend(Axis majorAxis)
        {
            // Labels use whole steps only, not substeps. The minimum value (index 0) gets no
            // label.
            double lineSpacingInY = Aoi.Extension.Height / (double)majorAxis.StepCount;
            double stepSize = majorAxis.Range / majorAxis.StepCount;

            for (int index = 1; index <= majorAxis.StepCount; index++)
            {
                double top = Aoi.Extension.Height - (lineSpacingInY * index);
                // The top label is pinned half a text height below the canvas top so it stays
                // fully visible.
                if (index == majorAxis.StepCount)
                {
                    top = _canvas.PtToPx(_settings.FontSizeNormalInPt) / 2.0;
                }
                // Builds a format such as {0:F2} when Digits is 2. With MinLimit 0, Range 10 and
                // StepCount 5, the labels read 2.00 to 10.00.
                string text = string.Format(CultureInfo.InvariantCulture, $"{{0:F{majorAxis.Digits}}}", majorAxis.MinLimit + (stepSize * index));
                Size2D size = Chart.MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt, FontType.TrueType, FontWeight.Regular);

                // Subtracting the measured width puts each label just left of the origin's x.
                float left = Aoi.Origin.X - size.Width;
                _canvas.Childrens.Add(GfxFactory.Text(text, left, top, size.Width, _leftLegendStyle, false));
            }
        }

        private void RenderAbcissaLegend(Axis abcissa)
        {
            double lineSpacingInX = Aoi.Extension.Width / (double)Plot.Abcissa.StepCount;
            double stepSize = abcissa.Range / abcissa.StepCount;

            // StepCount + 1 labels cover both ends, e.g. 0, 2, …, 10 for five steps.
            for (int index = 0; index < abcissa.StepCount + 1; index++)
            {
                string text = string.Format(CultureInfo.InvariantCulture, $"{{0:F{abcissa.Digits}}}", abcissa.MinLimit + (stepSize * index));
                // All labels share one baseline, placed 1.5 frame distances below the area height.
                double top = Aoi.Extension.Height + (1.5 * _chart.FrameDistance);
                double left = (index * lineSpacingInX) + Aoi.Origin.X;
                if (index == 0)
                {
                    _canvas.Childrens.Add(GfxFactory.Text(text, left, top, left, _leftLegendStyle, false));
                }
                else if (index == abcissa.StepCount)
                {
                    // The last label is anchored at Aoi.RightCorner.X with the right style; the
                    // first uses the left style and the others use the centred style.
                    _canvas.Childrens.Add(GfxFactory.Text(text, Aoi.RightCorner.X, top, left, _rightLegendStyle, false));
                }
                else
                {
                    _canvas.Childrens.Add(GfxFactory.Text(text, left, top, left, _centerLegendStyle, false));
                }
            }
        }
    }
}
