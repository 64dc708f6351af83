/*
 * Draws an isolux chart for a luminaire onto the canvas inherited from PhotometryChart. The
 * constructor fills any missing settings with defaults, builds the calculation grid, can rotate
 * the light distribution, and captures the intensity calculator. Create then lays out the plot
 * area, draws the luminaire body, and computes illuminance at every grid point from intensity, a
 * cosine term and inverse-square distance. For each threshold, marching squares turns the grid
 * into line segments, which are scaled to pixels and drawn, followed by the axis grid, the legend
 * and the frame. The settings object is shared and changed in place: default thresholds and their
 * path settings are appended to its lists, and GetCoordinateSystem must run before any illuminance
 * is computed because it sets the pixel factors and the light-centre coordinate system.
 */
using System;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Isolux
{
    /// <summary>
    /// Holds state only for one chart: the pixel factors and the light-centre coordinate system are
    /// set during Create and read by every later drawing and illuminance step.
    /// </summary>
    public class IsoluxChart : PhotometryChart, IIsoluxChart
    {
        /// <summary>
        /// Multiplies every intensity read from the distribution before the result is divided by
        /// the squared distance, in both the grid fill and the default-threshold sampling.
        /// </summary>
        private readonly double _intensityFactor;
        /// <summary>
        /// Left-aligned style anchored at its centre-left, used for legend entries, x-axis labels
        /// and three of the C-direction labels.
        /// </summary>
        private readonly TextStyle _legendStyle;
        /// <summary>
        /// Right-aligned style anchored at its centre-right, so text placed at an x position ends
        /// there. It is used for y-axis labels, the light-centre height and the 180 direction
        /// label.
        /// </summary>
        private readonly TextStyle _legendStyleRight;

        private readonly ILightDistributionCalculator _lightDistribution;
        /// <summary>
        /// Prefix for the four direction labels drawn by DrawCDirections.
        /// </summary>
        private readonly string _planeLabeling;
        private readonly IsoluxChartSettings _settings;

        /// <summary>
        /// Grid built from the lengths and point counts in the settings. Its Points and Values
        /// arrays share one index, so Values[i] is the illuminance at Points[i].
        /// </summary>
        private readonly CalculationGrid _grid;
        /// <summary>
        /// Pixels per unit of XLength. It stays zero until GetCoordinateSystem runs, and
        /// SetupLeoCoordSys divides by it, so that method is called only after both factors are
        /// set.
        /// </summary>
        private double _xFactor;
        private double _yFactor;

        /// <summary>
        /// Coordinate system whose origin is the light centre in grid units. It stays at the
        /// default until GetCoordinateSystem calls SetupLeoCoordSys.
        /// </summary>
        private CoordSys3D _leoCoordSys = CoordSys3D.Default;

        public IsoluxChart(IPhotometryData data, IsoluxChartSettings settings) : base(data, settings)
        {
            // Defaults must be filled before the grid is built below, because the grid reads
            // XLength, YLength, XCount and YCount. Data is already available here because the base
            // constructor has run.
            if (!settings.DefaultValuesAleradyCalculated)
            {
                InitializeDefaultSettings(settings);
            }

            _settings = settings;
            _legendStyle = new TextStyle
            {
                FontSize = _settings.FontSizeNormalInPt,
                FontName = _settings.FontName,
                Background = StdTransparent,
                FontColor = _settings.FontColor,
                FontWeight = FontWeight.Regular,
                TextAlignment = TextAlignment.Left,
                BoxOrigin = BoxOrigin.CenterLeft
            };
            _legendStyleRight = new TextStyle
            {
                FontSize = _settings.FontSizeNormalInPt,
                FontName = _settings.FontName,
                Background = StdTransparent,
                FontColor = _settings.FontColor,
                FontWeight = FontWeight.Regular,
                TextAlignment = TextAlignment.Right,
                BoxOrigin = BoxOrigin.CenterRight
            };

            _grid = new CalculationGrid(_settings.XLength, 
                                        _settings.YLength, 
                                        _settings.XCount, 
                                        _settings.YCount);

            // IES data labels its planes H, and all other data labels them C.
            _planeLabeling = settings.IsPhotometryFileIes ? "H" : "C";

            if(settings.ShouldBeRotated)
            {
                // The rotation is applied before the calculator and intensity factor are read
                // below, so that every later intensity lookup goes through this object after the
                // turn.
                Data.ChangeLightDistribution.RotateZAxisBy(-90);
            }

            _lightDistribution = Data.Calculations;
            _intensityFactor = _lightDistribution.GetIntensityFactor();
        }

        /// <summary>
        /// Both conditions are checked independently, so a single call can send both the error and
        /// the warning. The result is false if either condition holds.
        /// </summary>
        public override bool IsAvailable()
        {
            var total = Data.Calculations.IntegratedFluxes.Sum;
            // Double.Equals treats NaN as equal to NaN, so this comparison catches a NaN flux
            // where == would not.
            var isZeroFlux = total.Equals(0d) || total.Equals(double.NaN);
            // A distribution classified as upwards only gives no chart, and the user is sent a
            // warning rather than an error.
            var isLdcDoNotDisplayed = Data.Calculations.IntegratedFluxes.LdcType == LdcType.Upwards;

            if(isZeroFlux)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }

            if(isLdcDoNotDisplayed)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString));
            }

            return !isZeroFlux && !isLdcDoNotDisplayed;
        }

        /// <summary>
        /// Throws only for a zero or NaN total flux, wrapping the flux exception in a rendering
        /// exception. An upward-only distribution passes this check even though IsAvailable rejects
        /// it.
        /// </summary>
        public override void ValidateAndThrow()
        {
            var totalFlux = Data.Calculations.IntegratedFluxes.Sum;
            
            if (!totalFlux.Equals(0d) && !totalFlux.Equals(double.NaN))
            {
                return;
            }

            var innerException = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            throw new IsoluxChartRenderingException(string.Empty, ExceptionAndMessageStrings.IsoluxChartRenderIssueString, innerException);
        }

        /// <summary>
        /// The order of steps matters. The coordinate system sets the pixel factors and light
        /// centre that the body shape, the default thresholds, the grid and the curves all read.
        /// The legend and frame are drawn last, on top of the curves.
        /// </summary>
        public override bool Create()
        {
            base.Create();
            InitializeCanvas();

            // The legend height is reserved both on the right and at the bottom of the canvas.
            GetCoordinateSystem(GetLegendHeight());

            RenderBodyShape();
            DrawCoordinateSystem();

            // Defaults are created only when the settings were not pre-filled and no thresholds
            // exist. Besides the thresholds, this also appends one path setting per threshold.
            if (!_settings.DefaultValuesAleradyCalculated && _settings.IlluminanceThresholdValues.Count == 0)
            {
                CreateDefaultThresholdValues();
            }

            CreateIlluminanceGrid();

            // PlaneConfiguration is indexed in step with the thresholds, so it must hold at least
            // as many entries as there are threshold values.
            for (var counter = 0; counter < _settings.IlluminanceThresholdValues.Count; counter++)
            {
                var lineElements = GetLineElements(_settings.IlluminanceThresholdValues[counter]);
                RenderCurves(lineElements, _settings.PlaneConfiguration[counter]);
            }

            DrawLegend();
            DrawFrame();

            return true;
        }

        protected override void DrawLegend()
        {
            // The start point sits a quarter of the legend height above the canvas bottom.
            // DrawPlaneLegend overwrites its X.
            var pLegend = new MutablePoint2D(_settings.LeftScaleWidth, CanvasHeight - GetLegendHeight() / 4);

            DrawPlaneLegend(pLegend);
            DrawAxisLegend();
        }

        protected override int GetLegendHeight()
        {
            // The legend height is five times the font size converted to an integer. For example,
            // a 10 pt font gives 50, which is used as pixels when the plot is sized.
            return Convert.ToInt32(_legendStyle.FontSize) * 5;
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The plot area is the canvas minus the left and top scale margins and minus the
            // legend height on the right and at the bottom. For example, an 800×600 canvas with
            // legend 50, left 60 and top 40 gives a 690×510 area at (60, 40).
            var dimension = new MutableSize2D(CanvasWidth - legendHeight - _settings.LeftScaleWidth, CanvasHeight - legendHeight - _settings.TopScaleHeight);

            AoI = new AoI(dimension, new MutablePoint2D(_settings.LeftScaleWidth, _settings.TopScaleHeight), _settings.FrameWidth, _settings.DrawFrame);

            // The factors convert metres to pixels. For example, 690 px over an XLength of 10
            // gives 69 px per metre.
            _xFactor = AoI.Extension.Width / _settings.XLength;
            _yFactor = AoI.Extension.Height / _settings.YLength;

            SetupLeoCoordSys();
        }

        /// <summary>
        /// Left empty on purpose: axis lines and grid lines are drawn by DrawAxisLegend, which is
        /// reached through DrawLegend.
        /// </summary>
        protected override void DrawCoordinateSystem()
        {
        }

        #region Illuminance calculations
        /// <summary>
        /// Computes E = I · factor · cos / d² for every grid point. Here s runs from the point to
        /// the light centre, v is its direction, and lambertFactor is the cosine of the angle to
        /// the Z axis. For example, with the light 4 m straight above a point, s0 = 4 and the
        /// cosine is 1, so an intensity times factor of 800 gives 800 / 16 = 50.
        /// </summary>
        private void CreateIlluminanceGrid()
        {
            for (var counter = 0; counter < _grid.Points.Length; counter++)
            {
                var s = _leoCoordSys.Origin - _grid.Points[counter];
                var s0 = s.GetLength();
                var v = Vector3D.Normalize(s);
                var lambertFactor = (v * Vector3D.ZAxis) / v.GetLength();

                var gridValue = (CalculateIntensityValue(v, _lightDistribution) * _intensityFactor * lambertFactor) / (s0 * s0);
                _grid.Values[counter] = gridValue;
            }
        }

        /// <summary>
        /// A new MarchingSquares is built for every threshold. It returns segments whose first two
        /// vectors are the endpoints in grid units.
        /// </summary>
        private List<Vector3D[]> GetLineElements(double illuminanceThresholdValue)
        {
            var ms = new MarchingSquares(_grid);
            var lineElements = ms.CalculateLineElements(illuminanceThresholdValue);

            return lineElements;
        }

        private void RenderCurves(List<Vector3D[]> lineElements, PathSettings settings)
        {
            // One stroke, including its dash pattern, is shared by every segment of this
            // threshold.
            var stroke = GfxFactory.StrokeAndFillStyle(settings.Width, settings.PathColor, settings.FillColor);

            stroke.DashArray = GfxFactory.DashArray(settings.DashStyle.Solid,
                                                    settings.DashStyle.Gap);

            foreach (var lineElement in lineElements)
            {
                // Each endpoint is scaled to pixels and shifted by the scale margins.
                // Convert.ToInt32 rounds half to even, so X = 2.5 m with factor 69 and left margin
                // 60 gives 232.5, which becomes 232. For Y, the top margin is added after
                // rounding.
                Canvas.Childrens.Add(GfxFactory.Line(Convert.ToInt32(lineElement[0].X * _xFactor + _settings.LeftScaleWidth),
                                                     Convert.ToInt32(lineElement[0].Y * _yFactor) + _settings.TopScaleHeight,
                                                     Convert.ToInt32(lineElement[1].X * _xFactor + _settings.LeftScaleWidth),
                                                     Convert.ToInt32(lineElement[1].Y * _yFactor) + _settings.TopScaleHeight, stroke));
            }
        }
        #endregion Illuminance calculations


        #region Light-body, light-center rendering
        /// <summary>
        /// Places the body in pixel space at the same edge or centre that SetupLeoCoordSys uses for
        /// the light centre in grid units. A LumPosition not listed leaves the centre at a default
        /// MutablePoint2D.
        /// </summary>
        private void RenderBodyShape()
        {
            var bodyCentre = new MutablePoint2D();

            switch(_settings.LumPosition)
            {
                case LumPosition.Center:
                    bodyCentre.X = AoI.Centre.X;
                    bodyCentre.Y = AoI.Centre.Y;
                    break;
                case LumPosition.Bottom:
                    bodyCentre.X = AoI.Centre.X;
                    bodyCentre.Y = AoI.Extension.Height + AoI.Origin.Y;
                    break;
                case LumPosition.Top:
                    bodyCentre.X = AoI.Centre.X;
                    bodyCentre.Y = AoI.Origin.Y;
                    break;
                case LumPosition.Left:
                    bodyCentre.X = AoI.Origin.X;
                    bodyCentre.Y = AoI.Centre.Y;
                    break;
                case LumPosition.Right:
                    bodyCentre.X = AoI.Extension.Width + AoI.Origin.X;
                    bodyCentre.Y = AoI.Centre.Y;
                    break;
            }

            var fillBrush = GfxFactory.StrokeAndFillStyle(1, LandenoColors.Black, LandenoColors.Black);
            // The body is drawn five times larger than its scaled size. For example, XLengthBody
            // 0.12 with factor 69 gives a radius of 0.12 · 69 · 5 = 41.4, which becomes 41.
            const int ratio = 5;
            if(_settings.BodyShape == BodyShape.Circle)
            {
                var radius = Convert.ToInt32(_settings.XLengthBody * _xFactor * ratio);
                Canvas.Childrens.Add(GfxFactory.Circle(bodyCentre, radius, fillBrush));
            }
            else
            {               
                var width = Convert.ToInt32(_settings.XLengthBody * _xFactor * ratio);
                var height = Convert.ToInt32(_settings.YLengthBody * _yFactor * ratio);
                // Subtracting half the width and height centres the rectangle on bodyCentre. The
                // integer division drops odd remainders.
                Canvas.Childrens.Add(GfxFactory.Rectangle(bodyCentre.X - width / 2, bodyCentre.Y - height / 2, width, height, fillBrush));
            }
        }
        #endregion Light-body, light-center rendering

        #region Coordinate matrix transformations
        private static void ClampZ(ref Vector3D v)
        {
            if (v.Z > 1.0)
            {
                v.Z = 1.0;
            }
            if (v.Z < 1.0)
            {
                v.Z = -1.0;
            }
        }

        /// <summary>
        /// Builds the light-centre frame in grid units at LightCenterHeight. For edge positions,
        /// the origin is moved a pixel or two inside the edge, converted to metres. For example,
        /// with yFactor 51, the Top position puts Y at 2 / 51 ≈ 0.039.
        /// </summary>
        private void SetupLeoCoordSys()
        {
            var orig = Vector3D.Zero;
            var xAxis = new Vector3D(-90, 1, 0);
            var zAxis = new Vector3D(0, 0, -1);

            switch(_settings.LumPosition)
            {
                case LumPosition.Center:
                    orig.X = _settings.XLength / 2;
                    orig.Y = _settings.YLength / 2;
                    orig.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Bottom:
                    orig.X = _settings.XLength / 2;
                    orig.Y = _settings.YLength - 1 / _yFactor;
                    orig.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Top:
                    orig.X = _settings.XLength / 2;
                    orig.Y = 2 / _yFactor;
                    orig.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Left:
                    orig.X = 2 / _xFactor;
                    orig.Y = _settings.YLength / 2;
                    orig.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Right:
                    orig.X = _settings.XLength - 2 / _xFactor;
                    orig.Y = _settings.YLength / 2;                   
                    orig.Z = _settings.LightCenterHeight;
                    break;
            }

            // The third axis is derived from the first and third with the % operator of Vector3D.
            // CalculateIntensityValue transforms directions into this frame.
            _leoCoordSys = new CoordSys3D(orig, xAxis, xAxis % zAxis, zAxis);
        }

        /// <summary>
        /// Turns a direction into the C angle (azimuth) and the gamma angle for the intensity
        /// lookup. With considerRotation false, the vector is used as given rather than transformed
        /// into the light-centre frame.
        /// </summary>
        private double CalculateIntensityValue(Vector3D normalizedDirection, ILightDistributionCalculator calc, bool considerRotation = true)
        {
            var rotatedVector = normalizedDirection;

            if (considerRotation)
            {
                rotatedVector = _leoCoordSys.TransformIntoMyCoordSys(normalizedDirection);
            }

            double c;
            // Math.Atan2 returns values in (−π, π], so negative results are moved into [0, 2π).
            // For example, (0, −1) gives −π/2, which becomes 3π/2, or 270°.
            if (rotatedVector.Y < 0)
            {
                c = Math.Atan2(rotatedVector.Y, rotatedVector.X);
                while (c < 0)
                {
                    c += 2 * Math.PI;
                }
            }
            else
            {
                c = Math.Atan2(rotatedVector.Y, rotatedVector.X);
            }

            // Math.Acos returns NaN outside [−1, 1], so such values pass through ClampZ first.
            if (rotatedVector.Z < -1 || rotatedVector.Z > 1)
            {
                ClampZ(ref rotatedVector);
            }
            // Gamma is measured from the −Z direction: Z = −1 gives 0°, Z = 0 gives 90°, and Z = 1
            // gives 180°.
            var gamma = Math.Acos(-rotatedVector.Z);
            var intensity = calc.GetIntensity(InterpolationType.Linear, c.ToDegree(), gamma.ToDegree());

            return intensity;
        }
        #endregion Coordinate matrix transformations

        #region Plane legend
        /// <summary>
        /// Draws one sample line and label per path setting, moving right across the row and
        /// starting a new row when it nears the plot width. The light-centre height is then written
        /// right-aligned at the canvas edge on the last row used.
        /// </summary>
        private void DrawPlaneLegend(MutablePoint2D p)
        {
            p.X = FrameDistance;

            // The sample line is 5% of the plot width, for example 34 px on a 690 px plot.
            var dlegend = (int)(AoI.Extension.Width * 0.05);
            // The wrap margin is eight font heights in pixels.
            var legendSplitWidth = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 8;

            var configurations = _settings.PlaneConfiguration.ToArray();

            var max = new Size2D();

            for (var i = 0; i < configurations.Length; i++)
            {
                IStrokeStyle dotted;

                // Only configurations marked Dotted get a dash array. All others draw a solid
                // sample line.
                if (configurations[i].LineType == LineType.Dotted)
                {
                    var dashes = GfxFactory.DashArray(configurations[i].DashStyle.Solid, _settings.PlaneConfiguration[i].DashStyle.Gap);
                    dotted = GfxFactory.StrokeStyle(1, configurations[i].PathColor, dashes);
                }
                else
                {
                    dotted = GfxFactory.StrokeStyle(1, configurations[i].PathColor);
                }

                Canvas.Childrens.Add(GfxFactory.Line(p.X, p.Y, p.X + dlegend, p.Y, dotted));
                p.X += dlegend + FrameDistance;

                // The label is the configuration's Angle value followed by lx. Its measured width
                // both sets the text box and advances X.
                max = MeasureText($"{configurations[i].Angle}lx", _settings.FontName, _settings.FontSizeNormalInPt);
                Canvas.Childrens.Add(GfxFactory.Text($"{configurations[i].Angle}lx", p.X, p.Y, max.Width, _legendStyle));
                p.X += Convert.ToInt32(max.Width) + FrameDistance;

                // A row wraps once X reaches the plot width minus 0.8 of the split width. For
                // example, with width 690 and a 13 px font, the split is 104 and the row wraps at
                // X ≥ 606.8.
                if (p.X >= (AoI.Extension.Width - legendSplitWidth * 0.8))
                {
                    p.X = FrameDistance;
                    p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
                }
            }

            max = MeasureText($"Light center height: {_settings.LightCenterHeight}m", _settings.FontName, _settings.FontSizeNormalInPt);
            Canvas.Childrens.Add(GfxFactory.Text($"Light center height: {_settings.LightCenterHeight}m", CanvasWidth - FrameDistance, p.Y,  max.Width, _legendStyleRight));
        }
        #endregion Plane legend

        #region Axis legend
        /// <summary>
        /// Picks the grid spacing from the plot size in pixels: an odd size is split into five
        /// steps and an even one into four. For example, 690 gives dx = 172 and 511 gives dy = 102.
        /// The points are then reset to absolute plot corners before the per-position drawing is
        /// dispatched.
        /// </summary>
        private void DrawAxisLegend()
        {
            var yAxis = new MutablePoint2D();
            var xAxis = new MutablePoint2D();
            var pen = GfxFactory.StrokeStyle(_settings.CoordSysWidth, LandenoColors.LightGray);

            yAxis.X = AoI.Extension.Width;
            yAxis.Y = 0;
            xAxis.X = 0;
            xAxis.Y = AoI.Extension.Height;

            int dy;
            int dx;

            if(yAxis.X % 2 == 1)
            {
                dx = yAxis.X / 5;
            }
            else
            {
                dx = yAxis.X / 4;
            }

            if(xAxis.Y % 2 == 1)
            {
                dy = xAxis.Y / 5;
            }
            else
            {
                dy = xAxis.Y / 4;
            }

            yAxis.X = AoI.Extension.Width + AoI.Origin.X;
            yAxis.Y = AoI.Origin.Y;
            xAxis.X = AoI.Origin.X;
            xAxis.Y = AoI.Extension.Height + AoI.Origin.Y;

            // 10.1 only serves as a sample label to measure text width and height. Each draw
            // method overwrites it before any label is drawn.
            double axisLabel = 10.1;
            var textMeasure = MeasureText($"{axisLabel}m", _settings.FontName, _settings.FontSizeNormalInPt);
            // A transparent outline with the frame fill colour, used for the strips drawn beside
            // the plot.
            var clippingPen = GfxFactory.StrokeAndFillStyle(1, LandenoColors.Transparent, _settings.FrameFillColor);

            switch (_settings.LumPosition)
            {
                case LumPosition.Center:
                    DrawForLumPositionCenter(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure);
                    break;
                case LumPosition.Top:
                    DrawForLumPositionTop(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clippingPen);
                    break;
                case LumPosition.Bottom:
                    DrawForLumPositionBottom(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clippingPen);
                    break;
                case LumPosition.Left:
                    DrawForLumPositionLeft(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clippingPen);
                    break;
                case LumPosition.Right:
                    DrawForLumPositionRight(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clippingPen);
                    break;
            }
            // The centre cross and direction labels are drawn for every position, after the grid
            // lines.
            DrawCDirections(textMeasure);
        }

        /// <summary>
        /// Labels show the distance from the plot centre. They start at half the length on the
        /// first line, count down by one step in metres, and after passing zero count up again as
        /// absolute values. For example, YLength 10 with dy 102 and yFactor 51 gives 5, 3, 1, 1, 3,
        /// 5.
        /// </summary>
        private void DrawForLumPositionCenter(MutablePoint2D yAxis,
                                              MutablePoint2D xAxis,
                                              double axisLabel,
                                              int dy,
                                              int dx,
                                              IStrokeStyle pen,
                                              Size2D textMeasure)
        {
            var start = false;
            var isFirst = true;

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.YLength / 2, 1);
                    isFirst = false;
                }
                else
                {
                    yAxis.Y += dy;
                    // Before the sign flip each step subtracts, and after it each step adds. The
                    // flip happens only once per axis.
                    axisLabel = start ? axisLabel + dy / _yFactor : axisLabel - dy / _yFactor;
                    if (axisLabel < 0 && !start)
                    {
                        start = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            start = false;
            isFirst = true;

            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.XLength / 2, 1);
                    isFirst = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel = start ? axisLabel + dx / _xFactor : axisLabel - dx / _xFactor;
                    if (axisLabel < 0 && !start)
                    {
                        start = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }

        /// <summary>
        /// With the light at the top, y labels start at 0 on the first line and grow downward,
        /// while x labels mirror around the centre as in the centre layout. A filled strip one
        /// label tall is added at the top of the view box before the lines.
        /// </summary>
        public void DrawForLumPositionTop(MutablePoint2D yAxis,
                                          MutablePoint2D xAxis,
                                          double axisLabel,
                                          int dy,
                                          int dx,
                                          IStrokeStyle pen,
                                          Size2D textMeasure,
                                          StrokeAndFillStyle clippingPen)
        {
            double px1 = Convert.ToDouble(AoI.LeftCorner.X);
            double px2 = Convert.ToDouble(AoI.RightCorner.X);
            var isFirst = true;
            var start = false;

            Canvas.Childrens.Add(GfxFactory.Rectangle(px1, Canvas.ViewBoxY, px2, textMeasure.Height, clippingPen));

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirst)
                {
                    axisLabel = 0;
                    isFirst = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel += dy / _yFactor;
                }

                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isFirst = true;

            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.XLength / 2, 1);
                    isFirst = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel = start ? axisLabel + dx / _xFactor : axisLabel - dx / _xFactor;
                    if (axisLabel < 0 && !start)
                    {
                        start = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }

        /// <summary>
        /// With the light at the bottom, y labels start at the full YLength on the top line and
        /// shrink toward the bottom. A strip one label tall is added at the bottom corner's Y.
        /// </summary>
        private void DrawForLumPositionBottom(MutablePoint2D yAxis,
                                              MutablePoint2D xAxis,
                                              double axisLabel,
                                              int dy,
                                              int dx,
                                              IStrokeStyle pen,
                                              Size2D textMeasure,
                                              StrokeAndFillStyle clippingPen)
        {
            var px1 = Convert.ToDouble(AoI.LeftCorner.X);
            var py = Convert.ToDouble(AoI.RightCorner.Y);
            var px2 = Convert.ToDouble(AoI.RightCorner.X);
            var isFirst = true;
            var start = false;

            Canvas.Childrens.Add(GfxFactory.Rectangle(px1, py, px2, textMeasure.Height, clippingPen));

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.YLength, 1);
                    isFirst = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel -= dy / _yFactor;
                }

                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isFirst = true;

            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.XLength / 2, 1);
                    isFirst = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel = start ? axisLabel + dx / _xFactor : axisLabel - dx / _xFactor;
                    if (axisLabel < 0 && !start)
                    {
                        start = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }

        /// <summary>
        /// With the light at the left, x labels start at 0 and grow to the right, while y labels
        /// mirror around the centre. The strip is drawn from the left of the view box.
        /// </summary>
        public void DrawForLumPositionLeft(MutablePoint2D yAxis,
                                           MutablePoint2D xAxis,
                                           double axisLabel,
                                           int dy,
                                           int dx,
                                           IStrokeStyle pen,
                                           Size2D textMeasure,
                                           StrokeAndFillStyle clippingPen)
        {
            var py1 = Convert.ToDouble(AoI.LeftCorner.Y);
            var px = Convert.ToDouble(AoI.LeftCorner.X);
            var py2 = Convert.ToDouble(AoI.RightCorner.Y);
            var isFirst = true;
            var start = false;

            Canvas.Childrens.Add(GfxFactory.Rectangle(Canvas.ViewBoxX, py1, px, py2, clippingPen));

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.YLength / 2, 1);
                    isFirst = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel = start ? axisLabel + dy / _yFactor : axisLabel - dy / _yFactor;
                    if (axisLabel < 0 && !start)
                    {
                        start = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isFirst = true;

            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirst)
                {
                    axisLabel = 0;
                    isFirst = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel += dx / _xFactor;
                }

                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }

        /// <summary>
        /// With the light at the right, x labels start at the full XLength and shrink to the right,
        /// while y labels mirror around the centre. The strip is drawn from the right corner toward
        /// the view box width.
        /// </summary>
        public void DrawForLumPositionRight(MutablePoint2D yAxis,
                                            MutablePoint2D xAxis,
                                            double axisLabel,
                                            int dy,
                                            int dx,
                                            IStrokeStyle pen,
                                            Size2D textMeasure,
                                            StrokeAndFillStyle clippingPen)
        {
            var px = Convert.ToDouble(AoI.RightCorner.X);
            var py1 = Convert.ToDouble(AoI.LeftCorner.Y);
            var py2 = Convert.ToDouble(AoI.RightCorner.Y);
            var isFirst = true;
            var start = false;

            Canvas.Childrens.Add(GfxFactory.Rectangle(px, py1, Canvas.ViewBoxWidth, py2, clippingPen));

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.YLength / 2, 1);
                    isFirst = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel = start ? axisLabel + dy / _yFactor : axisLabel - dy / _yFactor;
                    if (axisLabel < 0 && !start)
                    {
                        start = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isFirst = true;

            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirst)
                {
                    axisLabel = Math.Round(_settings.XLength, 1);
                    isFirst = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel -= dx / _xFactor;
                }

                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }

        /// <summary>
        /// Draws one horizontal grid line across the plot, with its label right-aligned just left
        /// of the plot. The label is rounded to one decimal so that steps such as 5 − 1.96 print
        /// cleanly.
        /// </summary>
        private void DrawYGridAndLegend(double axisLabel, MutablePoint2D yAxis, IStrokeStyle pen, Size2D textMeasure)
        {
            axisLabel = Math.Round(axisLabel, 1);

            Canvas.Childrens.Add(GfxFactory.Line(AoI.Origin.X, yAxis.Y, AoI.Extension.Width + AoI.Origin.X, yAxis.Y, pen));
            Canvas.Childrens.Add(GfxFactory.Text($"{axisLabel:F1}m", AoI.Origin.X - FrameDistance, yAxis.Y, textMeasure.Width, _legendStyleRight));
        }

        /// <summary>
        /// Draws one vertical grid line down the plot, with its label starting at that line half a
        /// label height below the plot's bottom edge.
        /// </summary>
        private void DrawXGridAndLegend(double axisLabel, MutablePoint2D xAxis, IStrokeStyle pen, Size2D textMeasure)
        {
            axisLabel = Math.Round(axisLabel, 1);

            Canvas.Childrens.Add(GfxFactory.Line(xAxis.X, AoI.Origin.Y, xAxis.X, AoI.Extension.Height + AoI.Origin.Y, pen));
            Canvas.Childrens.Add(GfxFactory.Text($"{axisLabel:F1}m", xAxis.X, AoI.Extension.Height + AoI.Origin.Y + textMeasure.Height / 2f, textMeasure.Width, _legendStyle));
        }

        /// <summary>
        /// Draws a cross through the plot centre and labels its ends with the plane prefix: 0 on
        /// the right, 90 at the top, 180 on the left and 270 at the bottom.
        /// </summary>
        private void DrawCDirections(Size2D textMeasure)
        {
            var textPen = GfxFactory.StrokeStyle(1, LandenoColors.Gray);

            Canvas.Childrens.Add(GfxFactory.Line(
                AoI.Origin.X, AoI.Centre.Y, AoI.Extension.Width + AoI.Origin.X, AoI.Centre.Y, textPen));
            Canvas.Childrens.Add(GfxFactory.Line(
                AoI.Centre.X, AoI.Origin.Y, AoI.Centre.X, AoI.Extension.Height + AoI.Origin.Y, textPen));
            Canvas.Childrens.Add(GfxFactory.Text($"{_planeLabeling}270", AoI.Centre.X, AoI.Extension.Height + AoI.Origin.Y + textMeasure.Height / 2f, textMeasure.Width, _legendStyle));
            Canvas.Childrens.Add(GfxFactory.Text($"{_planeLabeling}90", AoI.Centre.X, AoI.Origin.Y - textMeasure.Height / 4f - FrameDistance, textMeasure.Width, _legendStyle));
            Canvas.Childrens.Add(GfxFactory.Text($"{_planeLabeling}0", AoI.Origin.X + AoI.Extension.Width + FrameDistance, AoI.Centre.Y, textMeasure.Width, _legendStyle));
            Canvas.Childrens.Add(GfxFactory.Text($"{_planeLabeling}180", AoI.Origin.X - FrameDistance, AoI.Centre.Y, textMeasure.Width, _legendStyleRight));
        }
        #endregion axis legend

        #region default values
        /// <summary>
        /// Picks three default thresholds by sampling rounded illuminance along one grid row, then
        /// appends a black, a blue and a red path setting for them. The index arithmetic treats the
        /// points as rows of XCount entries.
        /// </summary>
        private void CreateDefaultThresholdValues()
        {
            const int lineWidth = 1;

            // Finds the start of the middle row. For example, YCount 41 gives 20 + 1 = 21 and
            // YCount 40 gives 20. Multiplied by XCount 41, the start is 861.
            var indexYAxis = _settings.YCount % 2 == 1 ? (_settings.YCount - 1) / 2 + 1 : _settings.YCount / 2;
            indexYAxis *= _settings.XCount;

            // Delta is a quarter of the row. For example, XCount 41 gives (41 − 1) / 4 = 10.
            var delta = _settings.XCount % 2 == 1 ? (_settings.XCount - 1) / 4 : _settings.XCount / 4;

            var mainIlluminance = CalculateIlluminance(indexYAxis, delta);
            var helpValue = CalculateIlluminance(indexYAxis, 3 * delta);

            // If both quarter samples are zero, the code steps right from the first quarter point
            // until a value is nonzero. The step bound is XLength / 2, for example five steps for
            // a length of 10.
            if (mainIlluminance.Equals(0d) && helpValue.Equals(0d))
            {
                for (var round = 0; round < _settings.XLength / 2; round++)
                {
                    mainIlluminance = CalculateIlluminance(indexYAxis, delta + round);
                    if(!mainIlluminance.Equals(0d))
                    {
                        break;
                    }
                }
            }
            else if (mainIlluminance < helpValue)
            {
                mainIlluminance = helpValue;
                indexYAxis += 2 * delta;
            }

            _settings.IlluminanceThresholdValues.Add(mainIlluminance);

            // For example, a delta of 10 gives 5 and a delta of 9 gives 4.
            var leftDelta = delta % 2 == 1 ? (delta - 1) / 2 : delta / 2;

            mainIlluminance = CalculateIlluminance(indexYAxis, leftDelta);
            // The second threshold must be nonzero and differ from the first. Otherwise the offset
            // walks forward one point at a time, and if nothing qualifies, the last value sampled
            // is still added.
            if (mainIlluminance.Equals(0) || mainIlluminance.Equals(_settings.IlluminanceThresholdValues[0]))
            {
                leftDelta++;
                for (var round = leftDelta; round < _settings.XCount; round++)
                {
                    mainIlluminance = CalculateIlluminance(indexYAxis, round);
                    if(!mainIlluminance.Equals(0d) && !mainIlluminance.Equals(_settings.IlluminanceThresholdValues[0]))
                    {
                        break;
                    }
                }
            }

            _settings.IlluminanceThresholdValues.Add(mainIlluminance);

            // The third sample starts at delta plus half delta, for example offset 15. If it is
            // zero or repeats either earlier threshold, the offset walks back toward the row start
            // down to 1.
            leftDelta = delta % 2 == 1 ? (delta - 1) / 2 : delta / 2;

            mainIlluminance = CalculateIlluminance(indexYAxis, delta + leftDelta);
            if (mainIlluminance.Equals(0) || mainIlluminance.Equals(_settings.IlluminanceThresholdValues[0]) 
                                          || mainIlluminance.Equals(_settings.IlluminanceThresholdValues[1]))
            {
                leftDelta--;
                for (var round = leftDelta; round > 0; round--)
                {
                    mainIlluminance = CalculateIlluminance(indexYAxis, round);
                    if(!mainIlluminance.Equals(0d) && !mainIlluminance.Equals(_settings.IlluminanceThresholdValues[0]) 
                                                   && !mainIlluminance.Equals(_settings.IlluminanceThresholdValues[1]))
                    {
                        break;
                    }
                }
            }

            _settings.IlluminanceThresholdValues.Add(mainIlluminance);

            // The path settings are appended in the same order as the thresholds, so index i in
            // Create pairs each threshold with its colour.
            _settings.PlaneConfiguration.Add(new PathSettings(_settings.IlluminanceThresholdValues[0], lineWidth, LandenoColors.Black, LandenoColors.Transparent, new DashStyle(1, 1),LineType.Solid));
            _settings.PlaneConfiguration.Add(new PathSettings(_settings.IlluminanceThresholdValues[1], lineWidth, LandenoColors.Blue, LandenoColors.Transparent, new DashStyle(1, 1), LineType.Solid));
            _settings.PlaneConfiguration.Add(new PathSettings(_settings.IlluminanceThresholdValues[2], lineWidth, LandenoColors.Red, LandenoColors.Transparent, new DashStyle(1, 1), LineType.Solid));
        }

        /// <summary>
        /// Uses the same formula as CreateIlluminanceGrid for the single point at pointer + delta,
        /// rounded to one decimal. The rounding makes the equality tests against earlier thresholds
        /// compare at that precision.
        /// </summary>
        private double CalculateIlluminance(int pointer, int delta)
        {
            var s = _leoCoordSys.Origin - _grid.Points[pointer + delta];
            var s0 = s.GetLength();
            var v = Vector3D.Normalize(s);
            var lambertFactor = (v * Vector3D.ZAxis) / v.GetLength();

            return Math.Round((CalculateIntensityValue(v, _lightDistribution) * _intensityFactor * lambertFactor) / (s0 * s0), 1);
        }

        /// <summary>
        /// Only fields that are zero or None are filled, so values the caller set are kept. The
        /// order matters: the light-centre height feeds the lengths, and XLength feeds the counts.
        /// </summary>
        private void InitializeDefaultSettings(IsoluxChartSettings s)
        {
            var LeoWidth = Data.LeoWidth / 1000; //m
            var LeoLength = Data.LeoLength / 1000; // m

            if (s.BodyShape == BodyShape.None)
            {
                s.BodyShape = GetBodyShape(LeoWidth);
            }

            if (s.LightCenterHeight.IsZero())
            {
                s.LightCenterHeight = GetLightCentreHeight(LeoLength, LeoWidth);
            }

            if (s.LumPosition == LumPosition.None)
            {
                s.LumPosition = LumPosition.Center;
            }

            if (s.XLength.IsZero() || s.YLength.IsZero())
            {
                GetXAndYLength(s.LightCenterHeight, out var xLength, out var yLength);
                s.XLength = xLength;
                s.YLength = yLength;
            }

            if (s.XCount == 0 || s.YCount == 0)
            {
                GetXAndYCount(s.XLength, out var xCount, out var yCount);
                s.XCount = xCount;
                s.YCount = yCount;
            }

            // For a circle, only XLengthBody is filled. For a rectangle, each side is filled
            // separately from the luminaire length and width.
            if (s.BodyShape == BodyShape.Circle && s.XLengthBody == 0)
            {
                s.XLengthBody = Data.LuminaireLength / 10000;
            }
            else if (s.BodyShape == BodyShape.Rectangular)
            {
                if (s.XLengthBody == 0)
                {
                    s.XLengthBody = Data.LuminaireLength / 10000;
                }

                if (s.YLengthBody == 0)
                {
                    s.YLengthBody = Data.LuminaireWidth / 10000;
                }
            }
        }

        /// <summary>
        /// A LEO width of zero or less gives a circular body, and any positive width gives a
        /// rectangle.
        /// </summary>
        private BodyShape GetBodyShape(double leoWidth)
        {
            return leoWidth > 0 ? BodyShape.Rectangular : BodyShape.Circle;
        }

        /// <summary>
        /// Uses ten points per unit of XLength plus one, with a minimum of 41, and the same count
        /// for Y. For example, a length of 10 gives 101, and a length of 3 gives 31, which is
        /// raised to 41.
        /// </summary>
        private void GetXAndYCount(double xLength, out int xCount, out int yCount)
        {
            xCount = Convert.ToInt32(xLength * 10 + 1);
            xCount = xCount > 40 ? xCount : 41;
            yCount = xCount;
        }

        /// <summary>
        /// The half-width is the tangent of half the beam angle times the height. For example, 60°
        /// at 4 m gives tan 30° · 4 ≈ 2.31, which rounds to 2. A beam angle of 180 is replaced by
        /// 45 first. YLength always equals XLength.
        /// </summary>
        private void GetXAndYLength(double lightCenterHeight, out double xLength, out double yLength)
        {
            var cg = Data.Calculations.GetCgOfMaxIntensity();
            Data.Calculations.TryGetBeamAngleForCPlane(cg.C, out var beamAngle, LdcType.Downwards);

            //Fallback values
            if (beamAngle.Equals(180))
            {
                beamAngle = 45;
            }

            xLength = Math.Abs(Math.Tan(beamAngle.ToRadian() / 2)) * lightCenterHeight;
            // The length is raised to the larger of the luminaire length and width divided by 100
            // when the beam-based value falls below either one.
            if (xLength < (Data.LuminaireLength / 100) || xLength < Data.LuminaireWidth / 100)
            {
                xLength = Data.LuminaireLength > Data.LuminaireWidth ? (Data.LuminaireLength / 100) : (Data.LuminaireWidth / 100);
            }

            // Lengths of 1 or more are rounded to whole numbers with Math.Round, which rounds half
            // to even, while smaller lengths are kept unrounded.
            xLength = xLength >= 1 ? Math.Round(xLength, 0) : xLength;
            yLength = xLength;
        }

        /// <summary>
        /// The height is ten times the diagonal of the LEO width and length, rounded to one
        /// decimal. For example, 0.3 and 0.4 give 0.5 · 10 = 5. Without a width, it is ten times
        /// the length, rounded to two decimals, and a zero result falls back to 4.
        /// </summary>
        private double GetLightCentreHeight(double leoLength, double leoWidth)
        {
            var calcValue = leoWidth > 0 ? Math.Round(Math.Sqrt(leoWidth * leoWidth + leoLength * leoLength) * 10, 1) : Math.Round(Data.LeoLength / 1000 * 10, 2);
            return calcValue.IsZero() ? 4 : calcValue;
        }
        #endregion default values
    }
}
