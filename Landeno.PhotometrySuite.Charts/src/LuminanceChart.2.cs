/*
 * Renders a polar luminance chart for the first luminaire entry of the photometry data, or exports
 * the same luminance samples as a data table. Graphic creation follows a fixed order. First the
 * area and luminance scale are computed. Then the ring grid sets the pixel spacing of the rings,
 * stored in a field. Only after that are the curves and legend drawn, since the ring labels reuse
 * that spacing. Luminance maps to a pixel radius by dividing by the rounded maximum luminance and
 * multiplying by the distance from the centre to the bottom of the area.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.DataTable.Factory;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;

namespace Landeno.PhotometrySuite.Charts
{
   internal class LuminanceChart : PhotometryChart, ILuminanceChart
   {
      #region Fields

      /// <summary>
      /// Angular spacing in degrees of the radial grid lines; angle labels use three times this,
      /// i.e. one every 45°.
      /// </summary>
      private const double Step = 15;

      private readonly TextStyle _hugeStyle;
      private readonly TextStyle _legendHugeStyle;
      private readonly TextStyle _legendLeftStyle;
      private readonly TextStyle _normalCenterStyle;
      private readonly ILuminanceChartSettings _settings;
      /// <summary>
      /// Full-scale luminance after rounding by ScaleSystem; every curve point and ring label is
      /// measured against it.
      /// </summary>
      private double _maxLuminance;
      /// <summary>
      /// Number of luminance rings returned by ScaleSystem.
      /// </summary>
      private int _stepCount;
      /// <summary>
      /// Pixel distance between rings, set in DrawCoordinateSystem and reused by DrawLuminance, so
      /// the grid must be drawn before the legend.
      /// </summary>
      private double _stepSize;
      /// <summary>
      /// Pixel radius that stands for _maxLuminance: the distance from the centre to the bottom
      /// edge of the area.
      /// </summary>
      private double _systemFactor;
      /// <summary>
      /// Luminance per ring, used only to add one ring of headroom when angle labels are shown.
      /// </summary>
      private double _valueStep;

      #endregion

      #region Constructors

      public LuminanceChart(IPhotometryData data, ILuminanceChartSettings settings)
         : base(data, settings)
      {
         _settings = settings;

         // Base style for centred chart labels; the other three styles are built from it and
         // change only font size, background, colour or alignment.
         _normalCenterStyle = new TextStyle
         {
            FontName = _settings.FontName,
            FontSize = _settings.FontSizeNormalInPt,
            Background = StdBackground,
            FontColor = _settings.FontColor,
            FontWeight = FontWeight.Undefined,
            BoxOrigin = BoxOrigin.Center,
            TextAlignment = TextAlignment.Center
         };

         _legendLeftStyle = new TextStyle(_normalCenterStyle)
         {
            Background = StdTransparent,
            FontColor = StdFontColor,
            BoxOrigin = BoxOrigin.Left,
            TextAlignment = TextAlignment.Left
         };

         // Centred style with the huge font size, used for the indirect-only hint text.
         _hugeStyle = new TextStyle(_normalCenterStyle) { FontSize = (_settings.FontSizeHugeInPt) };

         _legendHugeStyle = new TextStyle(_hugeStyle)
         {
            Background = StdTransparent,
            FontColor = StdFontColor,
            BoxOrigin = BoxOrigin.Left,
            TextAlignment = TextAlignment.Left
         };
      }

      #endregion

      #region Properties

      /// <summary>
      /// Replaced on each call of Create(DataTableFormat) by a factory for the requested format.
      /// </summary>
      public DataTableFactory DataTableFactory { get; set; }

      #endregion

      #region Public Methods

      /// <summary>
      ///    Luminance charts can be created also when ImmediateRenderingPrerequisitesApply is configured, e.g. non GUI
      ///    applications like exporters.
      ///    Here the luminaire flux is checked.
      /// </summary>
      public override bool IsAvailable()
      {
         // A sum that is zero or NaN counts as no flux; double.Equals treats NaN as equal to NaN,
         // so the second check does match.
         var sum = Data.Calculations.IntegratedFluxes.Sum;
         var isZero = sum.Equals(0) || sum.Equals(double.NaN);
         var isIndirectOnly = Data.Calculations.IntegratedFluxes.LdcType == LdcType.Indirect;

         if (isZero)
         {
            Data.MsgHandler.SendMessage(this,
               new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
         }

         // Both messages can be sent for the same data; the chart is available only with non-zero
         // flux and a distribution that is not indirect-only.
         if (isIndirectOnly)
         {
            Data.MsgHandler.SendMessage(this,
               new MessageEventArgs(MessageType.Info,
                  ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString));
         }

         return !isZero && !isIndirectOnly;
      }

      public override void ValidateAndThrow()
      {
         var sum = Data.Calculations.IntegratedFluxes.Sum;

         // Only zero or NaN flux throws here; indirect-only data passes and gets a hint text in
         // DrawCurves instead of curves.
         if (!(sum.Equals(0) || sum.Equals(double.NaN)))
         {
            return;
         }

         // Attached as the inner exception, so callers get the rendering error with the flux cause
         // inside it.
         var sourceException = new LuminaireFluxIsZeroException("idOmega",
            ExceptionAndMessageStrings.LuminaireFluxIsZeroString);

         throw new LuminanceChartRenderingException(string.Empty,
            ExceptionAndMessageStrings.LuminanceChartRenderIssueString, sourceException);
      }

      public object Create(DataTableFormat dataTableFormat)
      {
         DataTableFactory = new DataTableFactory(dataTableFormat);

         // Rows are keyed "G" plus the plane angle and columns "C" plus the loop index; the index
         // is passed to GetLuminance as the C value, so a SampleStep of 1 gives columns C0 to
         // C359.
         var casPlanes = new Dictionary<string, Dictionary<string, double>>();
         var cSplit = 360d / Std.SampleStep;
         var leo = Data.ReadModel.Leos.First();

         foreach (var p in _settings.PlaneConfiguration)
         {
            casPlanes["G" + p.Angle] = new Dictionary<string, double>();

            for (var c = 0; c < cSplit; c++)
            {
               const InterpolationType interpolationType = InterpolationType.Bilinear;

               casPlanes["G" + p.Angle]["C" + c] =
                  Data.Calculations.GetLuminance(leo, interpolationType, c, p.Angle,
                     Data.ReadModel.Leos[0].Photometry.TotalFlux);
            }
         }

         return DataTableFactory.CreateDataTable(casPlanes);
      }

      public override IBitmapWrapper Create(GfxFormat gfxFormat)
      {
         // Order matters: area and scale must exist before the grid, and the grid must set
         // _stepSize before DrawLegend labels the rings.
         base.Create(gfxFormat);

         InitializeCanvas();
         // Throws before any drawing if no planes are configured.
         ConfigurePlanes();

         // The legend height is taken off the canvas so the polar area sits above the legend band.
         GetCoordinateSystem(GetLegendHeight());
         DrawCoordinateSystem();
         DrawCurves();
         DrawLegend();
         DrawFrame();

         return new BitmapWrapper(Canvas.Transform());
      }

      #endregion

      #region Protected Methods

      /// <summary>
      /// Angle and ring labels lie inside the polar area and are drawn even when the legend band is
      /// hidden.
      /// </summary>
      protected override void DrawLegend()
      {
         if (_settings.ShowAngles)
         {
            DrawAngles();
         }

         // Ring values are not labelled when the downward flux fraction is zero.
         if (_settings.ShowLuminance && (!Data.DownwardFluxFraction.IsZero()))
         {
            DrawLuminance();
         }

         if (!Settings.ShowLegend)
         {
            return;
         }

         // A white band fills everything below the polar area, covering grid lines that run past
         // it, before the legend is drawn on top.
         var backgroundStyle = Gfx.StrokeAndFillStyle(0, DialColors.Transparent, DialColors.White);

         Canvas.Childrens.Add(Gfx.Rectangle(0,
            AoI.Extension.Height,
            AoI.Extension.Width,
            CanvasHeight - AoI.Extension.Height,
            backgroundStyle));

         // Legend content starts one frame distance in from the left edge and from the top of the
         // band.
         var p = new Point2D(FrameDistance, AoI.Extension.Height + FrameDistance);

         if (_settings.ShowValueUnit)
         {
            DrawUnit(p);
         }

         if (_settings.ShowPlanesLegend)
         {
            DrawPlaneLegend(p);
         }
      }

      protected override void DrawCoordinateSystem()
      {
         var coordSysStyle = Gfx.StrokeAndFillStyle(
            _settings.CoordSysWidth,
            _settings.CoordSysColor,
            DialColors.Transparent);

         var lineStyle = Gfx.StrokeStyle(
            _settings.CoordSysWidth,
            _settings.CoordSysColor);

         // Ring spacing in pixels: the radius divided by the ring count, e.g. a radius of 200 with
         // 5 rings gives 40 px.
         _stepSize = (AoI.Extension.Height - AoI.Centre.Y) / _stepCount;

         // Radii run from 0 up to two ring spacings past the full-scale radius.
         for (var i = 0; i < (_stepCount + 3); i++)
         {
            var s = Convert.ToInt32(i * _stepSize);
            Canvas.Childrens.Add(Gfx.Circle(AoI.Centre.X, AoI.Centre.Y, s, coordSysStyle));
         }

         var g = 0.0;

         do
         {
            // Angles are measured from the +y direction, with sine for x and cosine for y, the
            // same convention GetPointsForPlane uses for the curves.
            var a = g.ToRadian();
            var sin = Math.Sin(a);
            var cos = Math.Cos(a);

            // Spokes start one ring out from the centre and run at least the area's width and
            // height further, so they reach past its edge.
            var x0 = (sin * _stepSize) + AoI.Centre.X;
            var y0 = (cos * _stepSize) + AoI.Centre.Y;

            var x1 = x0 + (sin * AoI.Extension.Width);
            var y1 = y0 + (cos * AoI.Extension.Height);

            Canvas.Childrens.Add(Gfx.Line((int)x0, (int)y0, (int)x1,
               (int)y1, lineStyle));

            // Gives 24 spokes at 0°, 15° and so on up to 345°.
            g += Step;
         } while (g < 360);
      }

      protected override void GetCoordinateSystem(int legendHeight)
      {
         AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth,
            _settings.DrawFrame);
         _systemFactor = AoI.Extension.Height - AoI.Centre.Y;

         // Highest interpolated luminance over every configured plane and every measured C angle.
         _maxLuminance = GetMaximumLuminance();

         // A non-zero custom luminance replaces the measured maximum; its sign is ignored.
         if (_settings.CustomLuminance != 0)
         {
            _maxLuminance = Math.Abs(_settings.CustomLuminance);
         }

         // Rounds _maxLuminance up to a scale end and sets the ring count, e.g. 3456 becomes 3500
         // with 7 rings.
         _stepCount = ScaleSystem(_maxLuminance, ref _maxLuminance);

         // Without angle labels the scale stays as first rounded.
         if (!_settings.ShowAngles)
         {
            return;
         }

         // Step size
         _valueStep = _maxLuminance / _stepCount;

         // New scaling  with reserve for angle values
         _stepCount = ScaleSystem(_maxLuminance + _valueStep, ref _maxLuminance);
      }

      protected override int GetLegendHeight()
      {
         // A hidden legend reserves no height.
         if (!_settings.ShowLegend)
            return 0;

         // Adds space for each enabled legend part, e.g. FrameDistance 10, HalfLineSpacing 4, a 24
         // px huge font, a 16 px normal font and three planes give 38 + 58 + 14 = 110 px.
         var h = 0;

         if (_settings.ShowValueUnit)
         {
            h += FrameDistance +
               HalfLineSpacing +
               Canvas.PtToPx(_settings.FontSizeHugeInPt);
         }

         if (_settings.ShowPlanesLegend)
         {
            h += _settings.PlaneConfiguration.Count *
               Canvas.PtToPx(_settings.FontSizeNormalInPt);

            h += FrameDistance;
         }

         h += FrameDistance + HalfLineSpacing;

         return h;
      }

      private void DrawCurves()
      {
         // Indirect-only data gets one centred hint text in place of all curves.
         if (Data.Calculations.IntegratedFluxes.LdcType == LdcType.Indirect)
         {
            // Indirect only light distribution ... Luminance is undefined

            Canvas.Childrens.Add(
               Gfx.Text(
                  _settings.HintTextForIndirectOnly,
                  AoI.Centre.X,
                  AoI.Centre.Y,
                  300,
                  _hugeStyle,
                  false));

            return;
         }

         // One closed polygon per configured plane, in configuration order.
         foreach (var curve in _settings.PlaneConfiguration)
         {
            var pathStyle = Gfx.StrokeAndFillStyle(
               curve.Width,
               curve.PathColor,
               curve.FillColor);

            // Dashed planes get a dash array from their solid and gap lengths; any other line type
            // stays solid.
            if (curve.LineType == LineType.Dashed)
            {
               pathStyle.DashArray = Gfx.DashArray(curve.DashStyle.Solid, curve.DashStyle.Gap);
            }

            var p = GetPointsForPlane(curve);

            Canvas.Childrens.Add(Gfx.Polygon(p, pathStyle));
         }
      }

      private void DrawAngles()
      {
         // Labels are placed every 45°, from C0 to C315.
         var ang = 0.0;
         var position = AoI.Centre.Y - 12;

         do
         {
            var s = $"C{ang:F0}";

            var measureTextSKSize = MeasureText(s, _settings.FontName, _settings.FontSizeNormalInPt,
               FontType.Normal, FontWeight.Undefined);

            // Labels at the left or right corner are inset by half their width plus the frame
            // distance so they stay inside the area.
            var frameDistanceOffset =
               measureTextSKSize.Width / 2f
               + FrameDistance;

            var rad = ang.ToRadian();

            // The cosine cancels, so every diagonal label lands at Centre.Y plus or minus
            // position; e.g. Centre.Y 200 puts C0, C45 and C315 at y 388 and C135, C180 and C225
            // at y 12, before the half line shift. At 90° and 270° the division by zero is never
            // used.
            var stepSize = position / Math.Cos(rad); /* step size is updated at given angle */

            // The branches group 0, 45 and 315 on the +y side and 135, 180 and 225 on the −y side;
            // 90 and 270 sit at centre height, 90 at the right corner and 270 at the left.
            if ((ang.Equals(0)) || ang.Equals(45) || (ang.Equals(315))) //Set schriftposition for relevant angles
            {
               //for x-axis
               var yCoOrdinateForCenteredText = AoI.Centre.Y + stepSize * Math.Cos(rad);

               if (ang.Equals(0))
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.Centre.X,
                     yCoOrdinateForCenteredText - HalfLineSpacing,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
               else if (ang.Equals(45))
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.RightCorner.X - frameDistanceOffset,
                     yCoOrdinateForCenteredText - HalfLineSpacing,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
               else
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.LeftCorner.X + frameDistanceOffset,
                     yCoOrdinateForCenteredText - HalfLineSpacing,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
            }
            else if ((ang.Equals(180)) || ang.Equals(135) || (ang.Equals(225)))
            {
               // for negative x-Axis

               var yCoOrdinateForCenteredText = AoI.Centre.Y - stepSize * Math.Cos(rad);

               if (ang.Equals(180))
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.Centre.X,
                     yCoOrdinateForCenteredText + HalfLineSpacing,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
               else if (ang.Equals(135))
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.RightCorner.X - frameDistanceOffset,
                     yCoOrdinateForCenteredText + HalfLineSpacing,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
               else
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.LeftCorner.X + frameDistanceOffset,
                     yCoOrdinateForCenteredText + HalfLineSpacing,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
            }
            else if ((ang.Equals(90)) || ang.Equals(270))
            {
               //y-axis
               if (ang.Equals(270))
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.LeftCorner.X + frameDistanceOffset,
                     AoI.Centre.Y,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
               else
               {
                  Canvas.Childrens.Add(Gfx.Text(s,
                     AoI.RightCorner.X - frameDistanceOffset,
                     AoI.Centre.Y,
                     measureTextSKSize.Width,
                     _normalCenterStyle,
                     false));
               }
            }

            // Three grid steps, i.e. 45°.
            ang += Step * 3;
         } while (ang < 360);
      }

      private void DrawLuminance()
      {
         // Reads one luminance per plane, at the C value equal to the plane's index, e.g. the
         // third plane at C 2.
         var leo = Data.ReadModel.Leos.First();
         var efficiencies = new double[_settings.PlaneConfiguration.Count];

         for (var k = 0; k < _settings.PlaneConfiguration.Count; k++)
         {
            efficiencies[k] =
               Data.Calculations.GetLuminance(leo, InterpolationType.Bilinear, k,
                  _settings.PlaneConfiguration[k].Angle,
                  Data.ReadModel.Leos[0].Photometry.TotalFlux);
         }

         // Luminance per ring on the final scale.
         var stepValue = _maxLuminance / _stepCount;

         // Rings 0 and 1 and the full-scale ring are never labelled.
         for (var j = 2; j < _stepCount; j++) //X-Center
         {
            var b = true;

            for (var i = 0; i < efficiencies.Length; i++)
            {
               var wert = j * stepValue;
               // A ring gets a label only if every plane value is more than a fifth of a step from
               // it; with a step of 500, ring 3 (1500) is skipped when any plane gives between
               // 1400 and 1600.
               b = efficiencies[i] > wert + 0.2 * stepValue ||
                  efficiencies[i] < wert - 0.2 * stepValue;

               if (!b)
               {
                  break;
               }
            }

            if (!b)
            {
               continue;
            }

            // The label sits on the +y axis at the ring's radius, using the spacing set by
            // DrawCoordinateSystem.
            var y = j * _stepSize;
            var p = new Point2D(AoI.Centre.X, Convert.ToInt32(AoI.Centre.Y + y));

            var s = $"{j * stepValue:F0}";

            var measureTextSKSize = MeasureText(s, _settings.FontName, _settings.FontSizeNormalInPt,
               FontType.Normal, FontWeight.Undefined);

            Canvas.Childrens.Add(Gfx.Text(s, p.X, p.Y,
               measureTextSKSize.Width, _normalCenterStyle, false));
         }
      }

      private void DrawUnit(Point2D p)
      {
         p.Y += HalfLineSpacing;

         // The text box is half the inner width of the area.
         var w = ((AoI.Extension.Width - 2 * FrameDistance) / 2);

         Canvas.Childrens.Add(Gfx.Text("cd/m²", p.X, p.Y, w, _legendHugeStyle, false));
      }

      private void DrawPlaneLegend(Point2D p)
      {
         // Plane entries start below the unit line, two frame distances plus one normal text line
         // further down.
         p.X = FrameDistance;
         p.Y += (2 * FrameDistance) + Canvas.PtToPx(_settings.FontSizeNormalInPt);
         // Each sample line is 5% of the area width, and each text box is five normal font heights
         // wide.
         var lineLenPx = (int)(AoI.Extension.Width * 0.05);
         var textWidth = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 5;

         for (var j = 0; j < _settings.PlaneConfiguration.Count; j++)
         {
            IStrokeStyle lineStyle;

            if (_settings.PlaneConfiguration[j].LineType == LineType.Dashed)
            {
               var dashArray = Gfx.DashArray(
                  _settings.PlaneConfiguration[j].DashStyle.Solid,
                  _settings.PlaneConfiguration[j].DashStyle.Gap);

               lineStyle = Gfx.StrokeStyle(1, _settings.PlaneConfiguration[j].PathColor, dashArray);
            }
            else
            {
               lineStyle = Gfx.StrokeStyle(1, _settings.PlaneConfiguration[j].PathColor);
            }

            Canvas.Childrens.Add(Gfx.Line(p.X, p.Y, p.X + lineLenPx, p.Y, lineStyle));

            // Text follows the sample line after a gap; then X is reset and Y moves down one text
            // line plus half spacing for the next plane.
            p.X += lineLenPx + FrameDistance;

            // The invariant culture keeps a decimal point whatever the system locale, e.g. 45
            // gives "g = 45.0°".
            var s = string.Format(CultureInfo.InvariantCulture, "g = {0:F1}°", _settings.PlaneConfiguration[j].Angle);

            Canvas.Childrens.Add(Gfx.Text(s, p.X, p.Y, textWidth, _legendLeftStyle, false));

            p.X = FrameDistance;
            p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
         }
      }

      private void ConfigurePlanes()
      {
         // A null or empty plane list is rejected with an ArgumentException.
         if (_settings.PlaneConfiguration == null ||
            !_settings.PlaneConfiguration.Any())
         {
            throw new ArgumentException("No planes are configured. Configuration is not valid!");
         }
      }

      /// <summary>
      ///    Gets the maximum luminance value.
      /// </summary>
      /// <returns>The maximum luminance of all planes.</returns>
      private double GetMaximumLuminance()
      {
         // Starts at 0, so if no luminance is positive the result is 0.
         var maxVal = 0.0;
         var leos = Data.ReadModel.Leos[0];
         var totalFlux = leos.Photometry.TotalFlux;

         foreach (var pathSetting in _settings.PlaneConfiguration)
         {
            // Samples the measured C angles, whereas GetPointsForPlane and Create pass sample
            // indices as the C value.
            foreach (var c in leos.Photometry.CAngles)
            {
               const InterpolationType interpolationType = InterpolationType.Bilinear;

               var luminance = Data.Calculations.GetLuminance(leos, interpolationType, c, pathSetting.Angle, totalFlux);

               if (luminance > maxVal)
               {
                  maxVal = luminance;
               }
            }
         }

         return maxVal;
      }

      private Point2D[] GetPointsForPlane(PathSettings lineSettings)
      {
         // With a SampleStep of 1 this gives 360 samples, each placed at its index in degrees
         // around the centre.
         var pointsPerMeasurement = 360d / Std.SampleStep;

         var leo = Data.ReadModel.Leos.First();
         var pointList = new List<Point2D>();

         for (var measurementDataIndex = 0;
            measurementDataIndex < pointsPerMeasurement;
            measurementDataIndex++)
         {
            const InterpolationType interpolationType = InterpolationType.Bilinear;

            // Maps full scale to the radius, e.g. 1750 on a 3500 scale with a 200 px radius gives
            // 100 px.
            var luminanceInCalcedCAngle =
               Data.Calculations.GetLuminance(
                  leo,
                  interpolationType,
                  measurementDataIndex,
                  lineSettings.Angle,
                  Data.ReadModel.Leos[0].Photometry.TotalFlux) / _maxLuminance * _systemFactor;

            var x = AoI.Centre.X + (Math.Sin(((double)measurementDataIndex).ToRadian()) * luminanceInCalcedCAngle);
            var y = AoI.Centre.Y + (Math.Cos(((double)measurementDataIndex).ToRadian()) * luminanceInCalcedCAngle);

            pointList.Add(new Point2D((int)x, (int)y));
         }

         // close polygon:
         pointList.Add(pointList.First());

         return pointList.ToArray();
      }

      #endregion
   }
}
