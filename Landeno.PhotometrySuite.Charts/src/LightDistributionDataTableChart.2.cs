/*
 * Renders a table of light distribution values as a bitmap. The constructor fixes an intensity
 * factor, scales the text styles, and picks the C and G angle subsets from the symmetry and the
 * downward flux fraction. Create must run after the constructor: it builds the complete value
 * table in cd/klm, in intensity, or as luminance, sizes the canvas, samples that table at evenly
 * spaced header angles, and draws the column header line, the rows, the header and footer texts,
 * and an optional frame. The draw steps need _dataTable and _columnHeaders, which only
 * GetInterpolatedDataTable fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.DataInterface.Resources.FormatContainers;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;
using TextStyle = Landeno.PhotometrySuite.Core.DataInterface.TextStyle;
using static Landeno.PhotometrySuite.Analytics.DataInterface.Resources.FormatContainers.FormatContainersCreator;

namespace Landeno.PhotometrySuite.Charts
{
    internal class LightDistributionDataTableChart : DataTableChart, ILightDistributionDataTableChart
    {
        private readonly IPhotometryData _photometryData;
        /// <summary>
        /// Starts at 1 and is always overwritten in the constructor; GetCompleteDataTable applies
        /// it only for the cd/klm representation.
        /// </summary>
        internal double _intensityFactor = 1;

        /// <summary>
        /// Set by GetCAngles; its first element is the start angle for the column headers.
        /// </summary>
        internal double[] _cAngles;
        internal double[] _columnHeaders;
        /// <summary>
        /// Holds every measured C and G angle, while _dataTable holds only the sampled header
        /// angles.
        /// </summary>
        internal IValueTable _completeDataTable;
        internal IValueTable _dataTable;
        internal ILightDistributionDataTableDimensionsCalculator _dimensionsCalculator;
        /// <summary>
        /// Set by GetGAngles; its first element is the start angle for the row headers.
        /// </summary>
        internal double[] _gAngles;
        internal double[] _rowHeaders;
        internal ILightDistributionDataTableSettings _settings;

        public LightDistributionDataTableChart(IPhotometryData data, ILightDistributionDataTableSettings settings)
            : base(data, settings)
        {
            _settings = settings;
            // Absolute photometry with a nonzero OtherFlux rescales to that flux. For example, an
            // OtherFlux of 2000 against integrated fluxes summing to 1000 gives a factor of 2. All
            // other cases use the factor from the calculations.
            _intensityFactor = !data.IsAbsolutePhotometry || _settings.OtherFlux.Equals(0)
                ? data.Calculations.GetIntensityFactor()
                : settings.OtherFlux / data.Calculations.IntegratedFluxes.Sum;
            // Each text style is scaled by ScaleFactor here, before Create measures or draws with
            // it.
            _settings.ColumnHeader.AutoScale(_settings.ScaleFactor);
            _settings.RowHeader.AutoScale(_settings.ScaleFactor);
            _settings.EvenRows.AutoScale(_settings.ScaleFactor);
            _settings.UnevenRows.AutoScale(_settings.ScaleFactor);
            _settings.HeaderSubHeaderAndFooter.AutoScale(_settings.ScaleFactor);
            _photometryData = data;
            // Angle selection depends only on the data, so it runs once here; Create and the
            // dimensions calculator rely on both arrays.
            GetCAngles();
            GetGAngles();
            _dimensionsCalculator = new LightDistributionDataTableDimensionsCalculator();
        }

        public override IBitmapWrapper Create(GfxFormat gfxFormat)
        {
            // The base setup runs first, and the dimensions are computed before InitializeCanvas
            // because the canvas takes its size from _settings.Dimensions.
            base.Create(gfxFormat);
            GetCompleteDataTable();
            _dimensionsCalculator.CalculateMissingDimensions(_settings, _photometryData, _completeDataTable, _cAngles,
                _gAngles);
            InitializeCanvas(_settings.Dimensions.Width, _settings.Dimensions.Height);
            // GetLegendHeight returns 0, so the area of interest covers the whole canvas.
            GetCoordinateSystem(GetLegendHeight());
            GetInterpolatedDataTable();
            // The frame width is scaled like the styles and becomes the left and top offset for
            // the drawing cursors.
            var frameWidth = _settings.DrawFrame
                ? Convert.ToInt32(_settings.FrameWidth * _settings.ScaleFactor)
                : 0;
            DrawTable(frameWidth);
            DrawHeaderAndFooter(frameWidth);
            // The frame is drawn last so it lies over the table and texts.
            if (_settings.DrawFrame) DrawFrameCompleteCanvas();
            return new BitmapWrapper(Canvas.Transform());
        }

        internal void GetCompleteDataTable()
        {
            double[] intensitiesToCreateTable;
            // cd/klm scales the measured intensities by _intensityFactor and rounds them to one
            // decimal. Intensity uses them unscaled. Any other value computes per-angle luminance
            // from the first LEO's flux.
            if (_settings.LightDistributionRepresentation == LightDistributionRepresentation.O_CandelaPerKiloLumen)
            {
                intensitiesToCreateTable = _photometryData.Intensities
                    .Select(intensityValue => Math.Round(intensityValue * _intensityFactor, 1)).ToArray();
            }
            else if (_settings.LightDistributionRepresentation == LightDistributionRepresentation.Intensity)
            {
                intensitiesToCreateTable = _photometryData.Intensities;
            }
            else
            {
                // First throws if the data has no LEO, because the luminance path needs one.
                var leo = _photometryData.ReadModel.Leos.First();
                var flux = leo.Photometry.TotalFlux;
                // OtherFlux replaces the LEO's total flux only when it is nonzero and the
                // photometry is absolute, the same condition the constructor uses.
                if (!_settings.OtherFlux.Equals(0) && _photometryData.IsAbsolutePhotometry)
                { flux = _settings.OtherFlux; }
                intensitiesToCreateTable = CalculateDataTableForLuminanceTable(flux);
            }

            // The value table takes G angles as rows and C angles as columns, with values grouped
            // by C plane as CalculateDataTableForLuminanceTable produces them.
            _completeDataTable = Core.Module.CreateValueTable(intensitiesToCreateTable, _photometryData.GAngles,
                _photometryData.CAngles);
        }

        internal double[] CalculateDataTableForLuminanceTable(double flux)
        {
            var values = new List<double>();
            var leo = _photometryData.ReadModel.Leos.First();

            // C is the outer loop and G the inner one, so the result has CAngles.Length ×
            // GAngles.Length values, and each value is rounded to one decimal.
            foreach (var cAngle in _photometryData.CAngles)
            {
                values.AddRange(_photometryData.GAngles.Select(gAngle => Math.Round(
                    _photometryData.Calculations.GetLuminance(leo, InterpolationType.Linear, cAngle, gAngle, flux), 1)));
            }

            return values.ToArray();
        }

        internal void GetCAngles()
        {
            // Only the angles needed under the symmetry are kept. For example,
            // DoubleSymmetryReflectionAt0And180 keeps C 0 to 90, and NoSymmetry appends 360 so the
            // angle range closes the full circle.
            switch (_photometryData.Symmetry)
            {
                case LdtSymmetry.IsotropicSymmetry:
                    _cAngles = new[] { 0.0 };
                    break;
                case LdtSymmetry.DoubleSymmetryReflectionAt180:
                    _cAngles = _photometryData.CAngles.Where(x => x <= 180.0).ToArray();
                    break;
                case LdtSymmetry.DoubleSymmetryReflectionAt90And270:
                    _cAngles = _photometryData.CAngles.Where(x => x is >= 90.0 and <= 270.0).ToArray();
                    break;
                case LdtSymmetry.DoubleSymmetryReflectionAt0And180:
                    _cAngles = _photometryData.CAngles.Where(x => x <= 90.0).ToArray();
                    break;
                case LdtSymmetry.NoSymmetry:
                    var cangles = _photometryData.CAngles.ToList();
                    cangles.Add(360.0);
                    _cAngles = cangles.ToArray();
                    break;
                default:
                    break;
            }
        }

        internal void GetGAngles()
        {
            var fraction = _photometryData.DownwardFluxFraction;
            // A fraction above 0.9 keeps G 0 to 90, and one below 0.1 keeps G 90 to 180. For
            // example, 0.95 keeps only the lower hemisphere, and 0.5 keeps every G angle.
            if (fraction > 0.9)                
                _gAngles = _photometryData.GAngles.Where(x => x <= 90.0).ToArray();
            else if (fraction < 0.1)
                _gAngles = _photometryData.GAngles.Where(x => x >= 90.0).ToArray();
            else
                _gAngles = _photometryData.GAngles;
        }

        internal void GetInterpolatedDataTable()
        {
            // Headers step from the first selected angle. For example, CCount 4 with CIncrement 15
            // and a first angle of 0 gives 0, 15, 30 and 45.
            _columnHeaders = GetHeaderArray(_settings.CCount, _settings.CIncrement, _cAngles);
            _rowHeaders = GetHeaderArray(_settings.GCount, _settings.GIncrement, _gAngles);
            var values = new List<double>();
            // Columns run in the outer loop and rows in the inner one, so the values fall in the
            // same C-grouped order CreateValueTable receives in GetCompleteDataTable.
            foreach (var column in _columnHeaders)
            foreach (var row in _rowHeaders)
                values.Add(_completeDataTable.GetValueFromTable(row, column));

            _dataTable = Core.Module.CreateValueTable(values.ToArray(), _rowHeaders, _columnHeaders);
        }

        internal void DrawHeaderAndFooter(int frameWidth)
        {
            // The header starts at the frame offset, and the subheader sits one HeaderHeight
            // lower.
            var cursor = new SKPoint(frameWidth, frameWidth);
            Canvas.Childrens.Add(Gfx.Text(_settings.TextForHeader, cursor.X, cursor.Y, CanvasWidth,
                _settings.HeaderSubHeaderAndFooter, false, null, _settings.HeaderHeight));

            cursor.Y += _settings.HeaderHeight;
            Canvas.Childrens.Add(Gfx.Text(_settings.TextForSubHeader, cursor.X, cursor.Y, CanvasWidth,
                _settings.HeaderSubHeaderAndFooter, false, null, _settings.HeaderHeight));

            // The footer goes below the header line and the GCount data rows. For example, with
            // HeaderHeight 40, GCount 10 and CellHeight 20, it starts at 40 + 11 × 20 = 260.
            cursor.Y = _settings.HeaderHeight + (_settings.GCount + 1) * _settings.CellHeight;
            Canvas.Childrens.Add(Gfx.Text(_settings.TextForFooter, cursor.X, cursor.Y, CanvasWidth,
                _settings.HeaderSubHeaderAndFooter, false, null, _settings.FooterHeight));
        }

        internal void DrawTable(int frameWidth)
        {
            // The table starts vertically at HeaderHeight, and the first data row follows one
            // CellHeight below the header line.
            var cursor = new SKPoint(frameWidth, _settings.HeaderHeight);
            DrawHeaderLine(cursor);
            cursor.X = frameWidth;
            cursor.Y += _settings.CellHeight;
            DrawRows(cursor);
        }

        internal void DrawHeaderLine(SKPoint cursor)
        {
            // The origin cell and the row headers take CellWidth plus RemainderWidth, so the
            // leftover width goes to the first column.
            Canvas.Childrens.Add(Gfx.Text(_settings.OriginCellContent, cursor.X, cursor.Y,
                _settings.CellWidth + _settings.RemainderWidth, _settings.RowHeader, false, null, _settings.CellHeight));

            cursor.X += _settings.CellWidth + _settings.RemainderWidth;
            // Isotropic data gets a single column labelled 0, whatever CCount is, matching the
            // single column DrawRows draws.
            if (_photometryData.Symmetry == LdtSymmetry.IsotropicSymmetry)
            {
                var prefixForC0 = _settings.ColumnHeader.Prefix;
                var suffixForC0 = _settings.ColumnHeader.Suffix;
                var zeroDegree = prefixForC0 + "0" + suffixForC0;
                Canvas.Childrens.Add(Gfx.Text(zeroDegree, cursor.X, cursor.Y, _settings.CellWidth,
                    _settings.ColumnHeader, false, null, _settings.CellHeight));
            }
            else
            {
                for (var iColumn = 0; iColumn < _settings.CCount; iColumn++)
                {
                    var columnValue = _dataTable.GetColumnHeaderValueByIndex(iColumn);
                    // With automatic digits on, the digit count is recomputed for each value
                    // before the Digits object is cast to its format string.
                    if (_settings.ColumnHeader.Digits.AutomatedDigitsCalculationActivated)
                        _settings.ColumnHeader.Digits.CalculateDigits(columnValue);
                    var columnText = string.Format(CultureInfo.InvariantCulture,
                        (string)_settings.ColumnHeader.Digits, columnValue);
                    var prefix = _settings.ColumnHeader.Prefix;
                    var suffix = _settings.ColumnHeader.Suffix;
                    var text = prefix + columnText + suffix;
                    Canvas.Childrens.Add(Gfx.Text(text, (double)cursor.X, cursor.Y, (double)_settings.CellWidth,
                        _settings.ColumnHeader, false, null, (double)_settings.CellHeight));
                    cursor.X += _settings.CellWidth;
                }
            }
        }

        internal void DrawRows(SKPoint cursor)
        {
            var rowCursor = new SKPoint(cursor.X, cursor.Y);
            // Its Background is reassigned on each row so the row header matches the row's even or
            // uneven style.
            var rowHeaderStyle = new TextStyle(_settings.RowHeader);
            for (var iRow = 0; iRow < _settings.GCount; iRow++)
            {
                // Even row indexes 0, 2, 4 and so on use EvenRows, and odd ones use UnevenRows.
                var mainStyle = iRow % 2 == 0 ? _settings.EvenRows : _settings.UnevenRows;
                cursor.X = rowCursor.X;
                rowHeaderStyle.Background = mainStyle.Background;
                var rowValue = _dataTable.GetRowHeaderValueByIndex(iRow);
                if (rowHeaderStyle.Digits.AutomatedDigitsCalculationActivated)
                    rowHeaderStyle.Digits.CalculateDigits(rowValue);
                var text = rowHeaderStyle.Prefix +
                           string.Format(CultureInfo.InvariantCulture,
                               (string)rowHeaderStyle.Digits, rowValue) + rowHeaderStyle.Suffix;

                Canvas.Childrens.Add(Gfx.Text(text, (double)cursor.X, cursor.Y,
                    _settings.CellWidth + _settings.RemainderWidth,
                    rowHeaderStyle, false, null, (double)_settings.CellHeight));
                cursor.X += _settings.CellWidth + _settings.RemainderWidth;

                for (var iColumn = 0; iColumn < _columnHeaders.Length; iColumn++)
                {
                    var columnValue = _columnHeaders[iColumn];
                    // Cells are read back from _dataTable by the header values and rounded to two
                    // decimals before formatting.
                    var value = Math.Round(_dataTable.GetValueFromTable(rowValue, columnValue), 2);
                    if (mainStyle.Digits.AutomatedDigitsCalculationActivated)
                        mainStyle.Digits.CalculateDigits(value);
                    var rowText = string.Format(CultureInfo.InvariantCulture, (string)mainStyle.Digits, value, 1);
                    var prefix = mainStyle.Prefix;
                    var suffix = mainStyle.Suffix;
                    var finalCellText = prefix + rowText + suffix;
                    Canvas.Childrens.Add(Gfx.Text(finalCellText, (double)cursor.X, cursor.Y,
                        _settings.CellWidth,
                        mainStyle, false, null, (double)_settings.CellHeight));
                    // For isotropic symmetry only the first column of each row is drawn, because
                    // the break comes before the cursor advances.
                    if (_photometryData.Symmetry == LdtSymmetry.IsotropicSymmetry) break;
                    cursor.X += _settings.CellWidth;
                }

                cursor.Y += _settings.CellHeight;
            }
        }

        internal double[] GetHeaderArray(int count, double increment, double[] angles)
        {
            var headers = new List<double>();
            var firstAngle = angles.FirstOrDefault();
            // A count of zero gives a single header at the first angle, and empty angles make that
            // angle 0.
            if (count.Equals(0))
                headers.Add(firstAngle);
            else
                for (var i = 0; i < count; i++) headers.Add(i * increment + firstAngle);

            return headers.ToArray();
        }

        internal void DrawFrameCompleteCanvas()
        {
            // The frame area uses the full canvas height, because no legend is subtracted here.
            AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight), _settings.FrameWidth, _settings.DrawFrame);
            DrawFrame();
        }

        /// <summary>
        /// Repeats the setup steps of Create with the EPS format and a default canvas, without
        /// building tables or drawing.
        /// </summary>
        internal void ExecuteInitializationForTesting()
        {
            base.Create(GfxFormat.Eps);
            InitializeCanvas();
            GetCoordinateSystem(GetLegendHeight());
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The area of interest is reduced by the legend height, which is always 0 for this
            // chart.
            AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth,
                _settings.DrawFrame);
        }

        /// <summary>
        /// The table has no legend, so this override draws nothing.
        /// </summary>
        protected override void DrawLegend()
        {
        }

        /// <summary>
        /// The table has no axes, so this override draws nothing.
        /// </summary>
        protected override void DrawCoordinateSystem()
        {
        }

        protected override int GetLegendHeight()
        {
            return 0;
        }
    }
}
