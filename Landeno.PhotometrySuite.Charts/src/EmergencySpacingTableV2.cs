/*
 * Renders an emergency spacing table onto a canvas: three header lines, a row of four column
 * images, then one row per luminaire mounting height with four distances from the injected method,
 * in the escape-route or anti-panic variant chosen by IsEscapeRoute. Create fixes the call order:
 * header texts are filled into the settings, the canvas and background are laid down,
 * CalculatingTableWidthHeight derives the column geometry held in fields, the header and images
 * are placed, and the values are written at the x positions WriteAllImage stores. The optional
 * grid starts at the point DrawCompleteDataTable returns, and the frame is drawn last. The
 * settings object is written to in place: text styles are scaled, and backgrounds and header texts
 * are set.
 */
using System.Globalization;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landeno.PhotometrySuite.Charts;

    public class EmergencySpacingTableV2 : DataTableChart, IEmergencySpacingTable
    {
        /// <summary>
        /// X position of the BorderAxial value column, set in WriteAllImage; _secondRow, _thirdRow
        /// and _fourthRow hold the next three columns, each one _subRangeValues further right.
        /// </summary>
        private float _firstRow;

        private float _fourthRow;

        /// <summary>
        /// Largest text box among the mounting heights in the table style; its Height is used as
        /// the left and right margin of the grid, its Width as the x offset for mounting-height
        /// texts.
        /// </summary>
        private Size2D _largestBoundingBox;

        private readonly IEmergencySpacingTableMethodV2 _method;

        /// <summary>
        /// Width of the mounting-height column, a quarter of _tableWidth.
        /// </summary>
        private float _mountingHeightWidth;

        /// <summary>
        /// Image size is one eighth of the shorter canvas side, in integer division, for both width
        /// and height.
        /// </summary>
        private int _pictureHeight;

        private int _pictureWidth;

        private float _secondRow;

        private readonly EmergencySpacingTableSettings _settings;

        /// <summary>
        /// Width of each of the four value columns.
        /// </summary>
        private double _subRangeValues;

        /// <summary>
        /// Read with ! in later steps, so CalculatingTableWidthHeight must run before WriteHeader,
        /// WriteAllImage and DrawCoordinateSystem.
        /// </summary>
        private double? _tableWidth;

        private float _thirdRow;

        /// <summary>
        /// Stays null until Create assigns it; WriteAllImage reads its first entry, so the method
        /// must return at least one value.
        /// </summary>
        private List<EmergencySpacingValues>? _values;

        private int _verticalBorderLineXLeft;

        private readonly IEmergencySpacingTableDimensionsCalculator _dimensionsCalculator;

        /// <summary>
        ///     Erstellt die notwendigen ChartsSample für die Darstellung
        /// </summary>
        /// <param name="photometryData"></param>
        /// <param name="settings"></param>
        public EmergencySpacingTableV2(IPhotometryData photometryData, EmergencySpacingTableSettings settings, IEmergencySpacingTableMethodV2 method) : base(new PhotometryData(photometryData), settings)
        {
            _settings = settings;
            // The three text styles are scaled once here; Create does not scale them again.
            _settings.HeaderSubHeader.AutoScale(_settings.ScaleFactor);
            _settings.TextStyleTabelle.AutoScale(_settings.ScaleFactor);
            _settings.CollumHeaderTable.AutoScale(_settings.ScaleFactor);
            // Example: a first luminaire flux of 1000 with a maintenance factor of 0.8 sets 800.
            // First() throws when there are no Leos.
            Data.ChangeModel.SetOtherTotalFlux(Data.ReadModel.Leos.First().TotalFlux*settings.MaintenanceFactor);
            _method = method;
            _dimensionsCalculator = new EmergencySpacingTableDimensionsCalculator();
        }

        /// <summary>
        ///     Erstellt die Darstellung an sich
        /// </summary>
        /// <returns></returns>
        public override bool Create()
        {
            base.Create();
            // Must run before WriteHeader, which measures and prints the texts filled in here.
            LoadTextsForHeader();
            InitializeCanvas(_settings.Dimensions.Width, _settings.Dimensions.Height);
            // Sets the text style backgrounds before any text is created.
            DrawBackgroundColor();
            // Convert.ToInt32 rounds to the nearest integer, e.g. frame width 2 at scale 1.5 gives
            // an offset of 3.
            var frameWidth = _settings.DrawFrame ? Convert.ToInt32(_settings.FrameWidth*_settings.ScaleFactor) : 0;
            // The offset is dropped even when the frame is still drawn.
            if (_settings.IgnoreFrameDistance)
            {
                frameWidth = 0;
            }
            
            // Fills the geometry fields that WriteHeader already uses for the mounting-height
            // header.
            CalculatingTableWidthHeight();
            var cursor = WriteHeader(frameWidth);
            _values = new List<EmergencySpacingValues>();
            // Must be assigned before WriteAllImage, which measures the first value.
            _values = _settings.IsEscapeRoute ? CalculateSpacingValuesEscapeRoute() : CalculateSpacingValuesAntiPanic();
            if (_settings.DrawTable)
            {
                // Images come first, so their stored column positions are ready for the table; the
                // grid then starts at the y that the table received.
                DrawCoordinateSystem(DrawCompleteDataTable(WriteAllImage(cursor, frameWidth), _values));
            }
            else
            {
                DrawCompleteDataTable(WriteAllImage(cursor, frameWidth), _values);
            }

            if (_settings.DrawFrame)
            {
                DrawFrameCompleteCanvas();
            }

            return true;
        }

        /// <summary>
        /// Validiert die Eingaben
        /// </summary>
        /// <exception cref="EmergencySpacingTableRenderingException"></exception>
        public override void ValidateAndThrow()
        {
            // double.Equals, unlike ==, returns true for NaN against NaN, so a NaN sum is caught
            // as well as zero.
            double luminairFlux = Data.Calculations.IntegratedFluxes.Sum;
            
            if (luminairFlux.Equals(0) || luminairFlux.Equals(double.NaN))
            {
                var exception = new LuminaireFluxIsZeroException(
                    "idOmega",
                    ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
                throw new EmergencySpacingTableRenderingException(string.Empty, ExceptionAndMessageStrings.EmergencySpacingTableRenderIssueString, exception);
            }
        }

        /// <summary>
        /// The table can be drawn when the luminaire has a flux; otherwise the handler is told.
        /// </summary>
        public override bool IsAvailable()
        {
            // Same check as ValidateAndThrow, but it reports an error message and returns false
            // instead of throwing.
            double luminairFlux = Data.Calculations.IntegratedFluxes.Sum;
            bool fluxIsZero = luminairFlux.Equals(0) || luminairFlux.Equals(double.NaN);
            if (fluxIsZero)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }

            return !fluxIsZero;
        }

        /// <summary>
        /// The table has no legend.
        /// </summary>
        protected override void DrawLegend()
        {
        }

        /// <summary>
        /// No height is subtracted for a legend when GetCoordinateSystem builds the area.
        /// </summary>
        protected override int GetLegendHeight()
        {
            return 0;
        }

        /// <summary>
        /// The grid is drawn from the data table's start point (DrawCoordinateSystem(Point2D)).
        /// </summary>
        protected override void DrawCoordinateSystem()
        {
        }

        /// <summary>
        /// Example with width 800, height 600 and a box height of 20: left border 20, table width
        /// 760, mounting column 190, each value column 142.5, images 75 by 75.
        /// </summary>
        private void CalculatingTableWidthHeight()
        {
            _largestBoundingBox =  _dimensionsCalculator.GetLargestBoundingBox(_settings.LuminaireMountingHeights, _settings.TextStyleTabelle);
           
            _verticalBorderLineXLeft = (int)_largestBoundingBox.Height;
            // The square root of a square is the absolute value, so this is |width - 2 * box
            // height|; the right border sits at width - box height.
            _tableWidth = Math.Sqrt((Math.Pow(
                _settings.Dimensions.Width - (int)_largestBoundingBox.Height - _verticalBorderLineXLeft, 2)));

            var userTableWidth = _settings.Dimensions.Width - (int)_largestBoundingBox.Height;

            // Reduces to the absolute value of _tableWidth / 4, since the left border cancels out.
            _mountingHeightWidth = (float)Math.Sqrt((Math.Pow(
                _verticalBorderLineXLeft + _tableWidth.Value / 4 - _verticalBorderLineXLeft,
                2)));
            // Space from the end of the mounting column to the right border, split into four: |780
            // - 210| / 4 = 142.5 in the example.
            _subRangeValues =
                Math.Sqrt((Math.Pow(userTableWidth - (_verticalBorderLineXLeft + _tableWidth.Value / 4),
                    2))) / 4;

            var shortestSide = Math.Min(_settings.Dimensions.Width, _settings.Dimensions.Height);
            _pictureWidth = shortestSide / 8;
            _pictureHeight = shortestSide / 8;
        }

        private List<EmergencySpacingValues> CalculateSpacingValuesEscapeRoute()
        {
            // Results are mapped in the order the method returns them, and DrawCompleteDataTable
            // pairs entry i with mounting height i.
            return _method.CalculateEmergencyDistancesDinEn1838_2025
                (
                    Data, _settings.LuminaireMountingHeights.ToArray(), _settings.SpacingTableInputParams.EMinCenterLine,
                    _settings.SpacingTableInputParams.MaxDiversity, _settings.SpacingTableInputParams.EscapeRouteWidth).Select(t => new EmergencySpacingValues(t.DistanceBorderTransverse, t.DistanceTransverseTransverse, t.DistanceAxialAxial, t.DistanceBorderAxial)).ToList();
        }

        private List<EmergencySpacingValues> CalculateSpacingValuesAntiPanic()
        {
            var list =
                _method
                    .CalculateAntiPanicDistancesDinEn1838Parallel
                    (Data, _settings.LuminaireMountingHeights.ToArray(),
                        _settings.SpacingTableInputParams.EMinCenterLine,
                        _settings.SpacingTableInputParams.MaxDiversity);

            // Rows follow the order of LuminaireMountingHeights so each matches its printed
            // height; a height not in the list gets index -1 and sorts first, and OrderBy keeps
            // equal keys in order.
            return list.OrderBy(x => _settings.LuminaireMountingHeights.IndexOf(x.LightPointHeight))
                .Select(t =>
                    new EmergencySpacingValues(
                        t.DistanceBorderTransverse,
                        t.DistanceTransverseTransverse,
                        t.DistanceAxialAxial,
                        t.DistanceBorderAxial))
                .ToList();
        }
        

        /// <summary>
        /// Added before any text or line, so the rectangle is the canvas's first child and spans
        /// the full Dimensions.
        /// </summary>
        private void DrawBackgroundColor()
        {
            var strokeAndFillStyle = GfxFactory.StrokeAndFillStyle(1, DialColors.Transparent,
                Settings!.FrameFillColor);
            _settings.TextStyleTabelle.Background = _settings.FrameFillColor;
            _settings.HeaderSubHeader.Background = _settings.FrameFillColor;
            _settings.CollumHeaderTable.Background = _settings.FrameFillColor;
            Canvas.Childrens.Add(
                GfxFactory.Rectangle(new MutablePoint2D(0, 0), new MutableSize2D(_settings.Dimensions.Width, _settings.Dimensions.Height),
                    strokeAndFillStyle));
        }

        private void LoadTextsForHeader()
        {
            var escapeRouteOrAntiPanic = _settings.IsEscapeRoute ? Defaults.EmergencySpacingTableEscapeRoute : Defaults.EmergencySpacingTableAntiPanicField;
            // A non-empty custom header is kept; otherwise the default is formatted with the
            // escape-route or anti-panic text as {0}.
            _settings.TextForHeader = string.IsNullOrEmpty(_settings.TextForHeader)
                ? string.Format(Defaults.EmergencySpacingTableHeader ?? "", escapeRouteOrAntiPanic)
                : _settings.TextForHeader;

            // Default form: {0} is the variant text and {1} is EMinCenterLine rounded to two
            // decimals in the current culture.
            _settings.TextForEscapeRoutesCenter = string.IsNullOrEmpty(_settings.TextForEscapeRoutesCenter)
                ? string.Format(
                    Defaults.EmergencySpacingEscapeRoutesCenter ?? "", escapeRouteOrAntiPanic,
                    Math.Round(_settings.SpacingTableInputParams.EMinCenterLine, 2).ToString(CultureInfo.CurrentCulture))
                : _settings.TextForEscapeRoutesCenter;

            // A text that still holds {0} after this step gets the unrounded EMinCenterLine; a
            // text that also holds other placeholders such as {1} makes string.Format throw a
            // FormatException.
            if (_settings.TextForEscapeRoutesCenter.Contains("{0}"))
            {
                _settings.TextForEscapeRoutesCenter = string.Format(_settings.TextForEscapeRoutesCenter,
                    _settings.SpacingTableInputParams.EMinCenterLine);
            }

            _settings.TextForMaintenanceFactor = string.IsNullOrEmpty(_settings.TextForMaintenanceFactor)
                ? string.Format(Defaults.EmergencySpacingMaintenanceFactor ?? "", Math.Round(_settings.MaintenanceFactor,2).ToString(CultureInfo.CurrentCulture))
                : _settings.TextForMaintenanceFactor;
            // Same substitution as for the escape-route text, with the unrounded maintenance
            // factor.
            if (_settings.TextForMaintenanceFactor.Contains("{0}"))
            {
                _settings.TextForMaintenanceFactor = string.Format(_settings.TextForMaintenanceFactor,
                    _settings.MaintenanceFactor);
            }

            _settings.HeaderMountingHeight = string.IsNullOrEmpty(_settings.HeaderMountingHeight)
                ? Defaults.MountingHeight
                : _settings.HeaderMountingHeight;
        }

        private Point2D WriteHeader(int frameWidth)
        {
            // This height is the line spacing for all three header lines.
            var boundingBox = _dimensionsCalculator.GetBoundingBox(
                _settings.TextForHeader, _settings.HeaderSubHeader);
            // Starts inside the frame offset, 5 units lower.
            var cursor = new Point2D(frameWidth, frameWidth + 5);
            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForHeader,
                cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeader,
                pathToClipBy: null, headerHeight: _settings.HeaderHeight));
            cursor.Y += boundingBox.Height;
            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForEscapeRoutesCenter,
                cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeader,
                pathToClipBy: null, headerHeight: _settings.HeaderHeight));
            cursor.Y += boundingBox.Height;
            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForMaintenanceFactor,
                cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeader));
            // One and a half line heights of space before the image row.
            cursor.Y += (int)(boundingBox.Height * 1.5);
            boundingBox = _dimensionsCalculator.GetBoundingBox(
                _settings.HeaderMountingHeight, _settings.CollumHeaderTable);
            // Centred on the mounting column's midpoint, x = box width + column width / 2 - text
            // width / 2; y sits half a box height above the bottom of the images that
            // WriteAllImage draws at cursor.Y.
            Canvas.Childrens.Add(GfxFactory.Text(_settings.HeaderMountingHeight,
                _largestBoundingBox.Width + _mountingHeightWidth / 2 - boundingBox.Width / 2,
                cursor.Y + _pictureHeight - _largestBoundingBox.Height / 2, CanvasWidth,
                _settings.CollumHeaderTable));
            // Y is not advanced past the image row here; WriteAllImage places its images at this
            // y.
            return cursor;
        }

        private Point2D WriteAllImage(Point2D cursor, int frameWidth)
        {
            // Left edge of the first value column: 20 + 190 = 210 in the example.
            var dummyTableWidth = _verticalBorderLineXLeft + _tableWidth!.Value / 4;
            // The first row's BorderAxial text width is used to centre every value in all four
            // columns.
            var boundingBox =
                _dimensionsCalculator.GetBoundingBox(
                    Math.Round(_values![0].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture), _settings.TextStyleTabelle);

            // Centres the image in its column: 210 + (142.5 - 75) / 2 = 243.75, drawn at 243.
            cursor.X = (float)dummyTableWidth + (float)((_subRangeValues - _pictureWidth) / 2);
            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth,
                _pictureHeight,
                Defaults.VerticalToWall));
            // Each column position is truncated in parts, so columns step by (int)_subRangeValues
            // multiples, e.g. 142, 285 and 427.
            _firstRow = (int)dummyTableWidth + (int)((_subRangeValues - boundingBox.Width) / 2);
            cursor.X += (float)_subRangeValues;
            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth,
                _pictureHeight,
                Defaults.VerticalToLuminaire));
            _secondRow = (int)dummyTableWidth +
                         (int)((_subRangeValues - boundingBox.Width) / 2) + (int)(_subRangeValues);
            cursor.X += (float)_subRangeValues;
            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth,
                _pictureHeight,
                Defaults.HorizontalToLuminaire));
            _thirdRow = (int)dummyTableWidth +
                         (int)((_subRangeValues - boundingBox.Width) / 2) + (int)(_subRangeValues * 2);
            cursor.X += (float)_subRangeValues;
            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth,
                _pictureHeight,
                Defaults.HorizontalToWall));
            _fourthRow = (int)dummyTableWidth +
                         (int)((_subRangeValues - boundingBox.Width) / 2) + (int)(_subRangeValues * 3);
            cursor.X += (float)_subRangeValues;
            // Moves below the images with a gap of a tenth of their height: 75 + 7 = 82 in the
            // example.
            cursor.Y += _pictureHeight + _pictureHeight / 10;
            // Returns to the left frame offset for the table rows.
            cursor.X = frameWidth;
            return cursor;
        }

        private Point2D DrawCompleteDataTable(Point2D cursor, List<EmergencySpacingValues> entries)
        {
            var dummyCursor = cursor;
            // Row pitch: half of the remaining height per row plus half a box height, e.g. (600 -
            // 300) / 5 / 2 + 10 = 40.
            var distanceBetweenLines =
                ((_settings.Dimensions.Height - cursor.Y) /
                 _settings.LuminaireMountingHeights.Count) / 2 + _largestBoundingBox.Height / 2;
            // The first text row sits half a pitch below the start, midway between two grid lines.
            cursor.Y += distanceBetweenLines / 2;

            // Entries are read by the same index, so there must be at least as many entries as
            // mounting heights.
            for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
            {
                cursor.X = _largestBoundingBox.Width;
                // Written at the column midpoint without subtracting the text width, unlike the
                // column header.
                Canvas.Childrens.Add(GfxFactory.Text(
                    _settings.LuminaireMountingHeights[i].ToString(CultureInfo.CurrentCulture),
                    _largestBoundingBox.Width + _mountingHeightWidth / 2,
                    cursor.Y,
                    CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));
                // Column order is BorderAxial, AxialAxial, TransverseTransverse, BorderTransverse,
                // matching the images from left to right.
                Canvas.Childrens.Add(GfxFactory.Text(
                    Math.Round(entries[i].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture),
                    _firstRow,
                    cursor.Y,
                    CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));
                Canvas.Childrens.Add(GfxFactory.Text(
                    Math.Round(entries[i].DistanceAxialAxial, 2).ToString(CultureInfo.CurrentCulture),
                    _secondRow,
                    cursor.Y,
                    CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));
                Canvas.Childrens.Add(GfxFactory.Text(
                    Math.Round(entries[i].DistanceTransverseTransverse, 2).ToString(CultureInfo.CurrentCulture),
                    _thirdRow,
                    cursor.Y,
                    CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));
                Canvas.Childrens.Add(GfxFactory.Text(
                    Math.Round(entries[i].DistanceBorderTransverse, 2).ToString(CultureInfo.CurrentCulture),
                    _fourthRow,
                    cursor.Y,
                    CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));
                cursor.Y += distanceBetweenLines;
            }

            return dummyCursor;
        }

        private void DrawCoordinateSystem(Point2D dummyCursor)
        {
            var cursor = dummyCursor;
            // Half of the remaining height per row; adding half a box height per row in the loop
            // gives the same pitch as the table, 30 + 10 = 40 in the example.
            var distanceBetweenLines =
                (_settings.Dimensions.Height - cursor.Y) /
                 _settings.LuminaireMountingHeights.Count / 2;

            var yStart = cursor.Y;
            var strokeStyle = new StrokeStyle(_settings.TableWidth, _settings.TableColor);
            for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
            {
                cursor.X = _largestBoundingBox.Width;
                // A horizontal line above each row, spanning from the left to the right border.
                Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(
                        (int)_largestBoundingBox.Height, (int)cursor.Y),
                    new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height,
                        (int)cursor.Y),
                    strokeStyle));
                cursor.Y += _largestBoundingBox.Height / 2;
                cursor.Y += distanceBetweenLines ;
            }

            var yEnd = cursor.Y;

            // Three inner dividers between the four value columns, at 352, 495 and 637 in the
            // example.
            for (var i = 1; i < 4; i++)
            {
                Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(
                        (int)((_tableWidth!.Value / 4) + (_subRangeValues * i)) + _verticalBorderLineXLeft,
                        (int)yStart),
                    new MutablePoint2D(
                        (int)((_tableWidth!.Value / 4) + (_subRangeValues * i)) + _verticalBorderLineXLeft,
                        (int)yEnd),
                    strokeStyle));
            }

            // Divider between the mounting-height column and the first value column, at 210 in the
            // example.
            Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(
                    (int)((_verticalBorderLineXLeft + _tableWidth!.Value / 4) / 1), (int)yStart),
                new MutablePoint2D((int)((_verticalBorderLineXLeft + _tableWidth!.Value / 4) / 1),
                    (int)cursor.Y),
                strokeStyle));
            // Left border of the grid.
            Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(_verticalBorderLineXLeft, (int)yStart),
                new MutablePoint2D(_verticalBorderLineXLeft, (int)cursor.Y),
                strokeStyle));

            // Bottom line below the last row, closing the count + 1 horizontal lines.
            Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(_verticalBorderLineXLeft, (int)cursor.Y),
                new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height,
                    (int)cursor.Y),
                strokeStyle));
            // Right border at width minus box height, 780 in the example.
            Canvas.Childrens.Add(GfxFactory.Line(
                new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)yStart),
                new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height,
                    (int)cursor.Y),
                strokeStyle));
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The area covers the canvas width and the height less the legend height.
            AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight),
                _settings.FrameWidth,
                _settings.DrawFrame);
        }

        internal void DrawFrameCompleteCanvas()
        {
            // Rebuilds the area over the full canvas height, since this table reserves no legend,
            // before DrawFrame is called.
            AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - 0),
                _settings.FrameWidth,
                _settings.DrawFrame);
            DrawFrame();
        }
    }

    /// <summary>
    /// Ausgabereihenfolge eines Datensatzes
    /// Gleich den Spalten in der Charttabelle
    /// </summary>
    public struct EmergencySpacingValues
    {
        /// <summary>
        /// Fields are declared in the reverse order of the table columns, which run BorderAxial,
        /// AxialAxial, TransverseTransverse, BorderTransverse.
        /// </summary>
        public readonly double DistanceBorderTransverse;

        public readonly double DistanceTransverseTransverse;

        public readonly double DistanceAxialAxial;

        public readonly double DistanceBorderAxial;

        /// <summary>
        /// Parameters follow the field order, so callers in this class pass BorderTransverse first.
        /// </summary>
        public EmergencySpacingValues(double distanceBorderTransverse, double distanceTransverseTransverse,
            double distanceAxialAxial, double distanceBorderAxial)
        {
            DistanceBorderTransverse = distanceBorderTransverse;
            DistanceTransverseTransverse = distanceTransverseTransverse;
            DistanceAxialAxial = distanceAxialAxial;
            DistanceBorderAxial = distanceBorderAxial;
        }
    }
