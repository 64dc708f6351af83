/*
 * Renders an emergency-lighting spacing table as a chart: a three-line header, four pictograms,
 * and one row per luminaire mounting height with four spacing distances, optionally inside grid
 * lines. Create drives the sequence. It resolves the header texts and writes them back into the
 * settings, derives the column geometry from the largest mounting-height label, and fetches
 * spacing values from the injected method in escape-route or anti-panic mode. It then draws the
 * images, text rows and grid. WriteAllImage stores the column X positions in fields that
 * DrawCompleteDataTable reads, so that call order must be kept.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Landeno.PhotometrySuite.Charts
{
    public class EmergencySpacingTable:DataTableChart, IEmergencySpacingTable
    {
        /// <summary>
        /// X of the table's left border; it is set to the height of the largest mounting-height
        /// label box, and the right border sits the same distance from the canvas's right edge.
        /// </summary>
        private int _verticalBorderLineXLeft;
        /// <summary>
        /// Width between the left and right borders, that is canvas width minus twice
        /// _verticalBorderLineXLeft; the first quarter holds the mounting-height column.
        /// </summary>
        private double _tableWidth;
        private float _mountingHeightWidth;
        /// <summary>
        /// Width of each of the four value columns that share the remaining three quarters of
        /// _tableWidth.
        /// </summary>
        private double _subRangeValues;
        private int _pictureWidth;
        private int _pictureHeight;
        /// <summary>
        /// One entry per mounting height, in the same order as LuminaireMountingHeights, because
        /// rows are matched to heights by index.
        /// </summary>
        private List<EmergencySpacingValues> _values;
        private readonly EmergencySpacingTableSettings _settings;
        private Size2D _largestBoundingBox;
        private readonly IEmergencySpacingTableDimensionsCalculator _dimensionsCalculator;
        /// <summary>
        /// X positions of the four value columns, filled by WriteAllImage and read by
        /// DrawCompleteDataTable.
        /// </summary>
        private float _firstRow;
        private float _secondRow;
        private float _thirdRow;
        private float _fourthRow;
        private readonly IEmergencySpacingTableMethodV2 _method;

        /// <summary>
        /// The three text styles are scaled in place on the settings object, so the caller's
        /// settings are changed.
        /// </summary>
        public EmergencySpacingTable(IPhotometryData photometryData, EmergencySpacingTableSettings settings, IEmergencySpacingTableMethodV2 method) : base(new PhotometryData(photometryData), settings)
        {
            _settings = settings;

            _settings.HeaderSubHeader.AutoScale(_settings.ScaleFactor);
            _settings.TextStyleTabelle.AutoScale(_settings.ScaleFactor);
            _settings.CollumHeaderTable.AutoScale(_settings.ScaleFactor);

            // The luminaire flux used for the calculations is the first Leos total flux reduced by
            // the maintenance factor; for example, 1000 lm with a factor of 0.8 gives 800 lm.
            // First() throws if there is no Leos entry.
            Data.ChangeModel.SetOtherTotalFlux(Data.ReadModel.Leos.First().TotalFlux * settings.MaintenanceFactor);
            _method = method;

            _dimensionsCalculator = new EmergencySpacingTableDimensionsCalculator();
        }

        public override bool Create()
        {
            base.Create();
            LoadTextsForHeader();

            InitializeCanvas(_settings.Dimensions.Width, _settings.Dimensions.Height);
            DrawBackgroundColor();

            // Frame thickness is scaled like the text styles and is zero when no frame is drawn or
            // when the frame distance is ignored; it only offsets the header and the cursor
            // returned by WriteAllImage.
            var frameWidth = _settings.DrawFrame ? Convert.ToInt32(_settings.FrameWidth * _settings.ScaleFactor) : 0;
            if (_settings.IgnoreFrameDistance)
            {
                frameWidth = 0;
            }

            // Must run before WriteHeader, which centres the mounting-height caption using
            // _mountingHeightWidth and _pictureHeight.
            CalculatingTableWidthHeight();

            var cursor = WriteHeader(frameWidth);

            _values = new List<EmergencySpacingValues>();

            // Values are needed before WriteAllImage, which measures the first entry's label; an
            // empty list throws there.
            _values = _settings.IsEscapeRoute ? CalculateSpacingValuesEscapeRoute() : CalculateSpacingValuesAntiPanic();

            if (_settings.DrawTable)
            {
                // Both branches place the images and text rows; only this one also draws grid
                // lines, starting at the Y that DrawCompleteDataTable returns.
                var dummyCursor = WriteAllImage(cursor, frameWidth);
                var dataTableStartPoint = DrawCompleteDataTable(dummyCursor, _values);
                DrawCoordinateSystem(dataTableStartPoint);
            }
            else
            {
                var dummyCursor1 = WriteAllImage(cursor, frameWidth);
                DrawCompleteDataTable(dummyCursor1, _values);
            }

            if (_settings.DrawFrame)
            {
                DrawFrameCompleteCanvas();
            }

            return true;
        }

        public override bool IsAvailable()
        {
            var flux = Data.Calculations.IntegratedFluxes.Sum;
            // Double.Equals treats NaN as equal to NaN, so this catches both a zero and an
            // undefined integrated flux.
            bool fluxIsZero = flux.Equals(0) || flux.Equals(double.NaN);
            if (fluxIsZero)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }

            return !fluxIsZero;
        }

        public override void ValidateAndThrow()
        {
            var flux = Data.Calculations.IntegratedFluxes.Sum;

            if (!(flux.Equals(0) || flux.Equals(double.NaN)))
            {
                return;
            }

            var exception = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);

            // The flux error is wrapped as the inner exception of a table rendering exception, so
            // callers see a rendering failure with the flux cause attached.
            throw new EmergencySpacingTableRenderingException(string.Empty, ExceptionAndMessageStrings.EmergencySpacingTableRenderIssueString, exception);
        }

        private void CalculatingTableWidthHeight()
        {
            _largestBoundingBox = _dimensionsCalculator.GetLargestBoundingBox(_settings.LuminaireMountingHeights, _settings.TextStyleTabelle);
            _verticalBorderLineXLeft = (int)_largestBoundingBox.Height;
            // Squaring and taking the root yields the absolute value. With width 800 and a label
            // box height of 20, the table width is |800 − 20 − 20| = 760.
            _tableWidth = Math.Sqrt((Math.Pow((_settings.Dimensions.Width - (int)_largestBoundingBox.Height - _verticalBorderLineXLeft), 2)));
            var tableWidthSecondSubRangeEnd = _settings.Dimensions.Width - (int)_largestBoundingBox.Height;

            // This reduces to a quarter of _tableWidth; with the numbers above it is 190, the
            // width of the mounting-height column.
            _mountingHeightWidth = (float)Math.Sqrt(Math.Pow(_verticalBorderLineXLeft + _tableWidth / 4 - _verticalBorderLineXLeft, 2));
            // Span from the mounting-height column's right edge to the right border, split into
            // four columns; with the numbers above (780 − 210) / 4 = 142.5.
            _subRangeValues = Math.Sqrt(Math.Pow(tableWidthSecondSubRangeEnd - (_verticalBorderLineXLeft + _tableWidth / 4), 2)) / 4;

            var min = Math.Min(_settings.Dimensions.Width, _settings.Dimensions.Height);
            // Pictograms are square, an eighth of the shorter canvas side using integer division;
            // for example, 800 × 600 gives 75.
            _pictureWidth = min / 8;
            _pictureHeight = min / 8;
        }

        private List<EmergencySpacingValues> CalculateSpacingValuesEscapeRoute()
        {
            // Rows come back in the order the method returns them; the constructor argument order
            // of EmergencySpacingValues differs from the column order used for drawing.
            var spacingValues = _method.CalculateEmergencyDistancesDinEn1838_2019(Data,
                _settings.LuminaireMountingHeights.ToArray(), _settings.SpacingTableInputParams.EMinCenterLine,
                _settings.SpacingTableInputParams.EMinHalfWidth, _settings.SpacingTableInputParams.MaxDiversity,
                _settings.SpacingTableInputParams.EscapeRouteWidth).Select(t => new EmergencySpacingValues(
                t.DistanceBorderTransverse, t.DistanceTransverseTransverse,
                t.DistanceAxialAxial, t.DistanceBorderAxial)).ToList();

            return spacingValues;
        }

        private List<EmergencySpacingValues> CalculateSpacingValuesAntiPanic()
        {
            var heights = _settings.LuminaireMountingHeights.ToArray();
            var spacingValues = _method.CalculateAntiPanicDistancesDinEn1838(Data,
                heights, _settings.SpacingTableInputParams.EMinCenterLine,
                 _settings.SpacingTableInputParams.MaxDiversity).OrderBy(t => Array.IndexOf(heights, t.LightPointHeight)).Select(t => new EmergencySpacingValues(
                t.DistanceBorderTransverse, t.DistanceTransverseTransverse,
                t.DistanceAxialAxial, t.DistanceBorderAxial)).ToList();

            return spacingValues;
        }

        private void DrawBackgroundColor()
        {
            // Create style
            var fillStyle = GfxFactory.StrokeAndFillStyle(1, LandenoColors.Transparent, _settings.FrameFillColor);

            // The text styles get the same background as the canvas fill, so text boxes blend into
            // it.
            _settings.TextStyleTabelle.Background = _settings.FrameFillColor;
            _settings.HeaderSubHeader.Background = _settings.FrameFillColor;
            _settings.CollumHeaderTable.Background = _settings.FrameFillColor;
            // Add full canvas fill
            Canvas.Childrens.Add(GfxFactory.Rectangle(new MutablePoint2D(0, 0), new MutableSize2D(_settings.Dimensions.Width, _settings.Dimensions.Height), fillStyle));
        }

        private void LoadTextsForHeader()
        {
            var antiPanicorEscapeRoute = 
                _settings.IsEscapeRoute ? Defaults.EmergencySpacingTableEscapeRoute : Defaults.EmergencySpacingTableAntiPanicField;

            // Generated texts are stored back into the settings, so a later Create finds them
            // non-empty and keeps them instead of rebuilding them. A null default format yields an
            // empty text.
            _settings.TextForHeader = string.IsNullOrEmpty(_settings.TextForHeader) ?
                string.Format(Defaults.EmergencySpacingTableHeader ?? string.Empty, antiPanicorEscapeRoute) : _settings.TextForHeader;

            _settings.TextForEscapeRoutesCenter = string.IsNullOrEmpty(_settings.TextForEscapeRoutesCenter) ?
                string.Format(Defaults.EmergencySpacingEscapeRoutesCenter ?? string.Empty, antiPanicorEscapeRoute, Math.Round(_settings.SpacingTableInputParams.EMinCenterLine, 2).ToString(CultureInfo.CurrentCulture)) : _settings.TextForEscapeRoutesCenter; 

            // Texts with a {0} placeholder, typically user-supplied ones, receive the unrounded
            // minimum illuminance; any other placeholder index in the text makes string.Format
            // throw.
            if (_settings.TextForEscapeRoutesCenter.Contains("{0}"))
            {
                _settings.TextForEscapeRoutesCenter =
                    string.Format(_settings.TextForEscapeRoutesCenter, _settings.SpacingTableInputParams.EMinCenterLine);
            }

            _settings.TextForMaintenanceFactor = string.IsNullOrEmpty(_settings.TextForMaintenanceFactor) ?
                string.Format(Defaults.EmergencySpacingMaintenanceFactor ?? string.Empty, Math.Round(_settings.MaintenanceFactor, 2).ToString(CultureInfo.CurrentCulture)) : _settings.TextForMaintenanceFactor;

            if (_settings.TextForMaintenanceFactor.Contains("{0}"))
            {
                _settings.TextForMaintenanceFactor = string.Format(_settings.TextForMaintenanceFactor, _settings.MaintenanceFactor);
            }

            _settings.HeaderMountingHeight = string.IsNullOrEmpty(_settings.HeaderMountingHeight) ? Defaults.MountingHeight : _settings.HeaderMountingHeight;
           
        }

        private Point2D WriteHeader(int frameWidth)
        {
            // Only the main header is measured, and its height is used as the line spacing for all
            // three header lines.
            var header = _dimensionsCalculator.GetBoundingBox(_settings.TextForHeader, _settings.HeaderSubHeader);
           
            var cursor = new Point2D(frameWidth, frameWidth + 5);

            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForHeader, cursor.X, cursor.Y, CanvasWidth,
                _settings.HeaderSubHeader, headerHeight: _settings.HeaderHeight));

            cursor.Y += header.Height;

            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForEscapeRoutesCenter, cursor.X, cursor.Y, CanvasWidth,
                _settings.HeaderSubHeader, headerHeight: _settings.HeaderHeight));

            cursor.Y += header.Height;

            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForMaintenanceFactor, cursor.X, cursor.Y, CanvasWidth,
                 _settings.HeaderSubHeader, headerHeight: 0));

            // One and a half line heights leave a gap before the pictogram row, whose top is the
            // returned cursor Y.
            cursor.Y += (int)(header.Height * 1.5);

            // The caption is centred on the mounting-height column using its own measured width
            // and placed near the bottom of the pictogram row.
            Canvas.Childrens.Add(GfxFactory.Text(_settings.HeaderMountingHeight, _largestBoundingBox.Width + _mountingHeightWidth / 2 -
                _dimensionsCalculator.GetBoundingBox(_settings.HeaderMountingHeight, _settings.CollumHeaderTable).Width /2, cursor.Y + _pictureHeight - (_largestBoundingBox.Height / 2), CanvasWidth,
                _settings.CollumHeaderTable));

            return cursor;
        }


        private Point2D WriteAllImage(Point2D cursor, int frameWidth)
        {
            // Left edge of the first value column: the left border plus the mounting-height
            // column, 20 + 190 = 210 in the running example.
            var dblWidth = _verticalBorderLineXLeft + _tableWidth / 4;
            // All four columns use the width of this one label for centring, so their X positions
            // are shared by every row whatever the width of the other values.
            var lableBounding = _dimensionsCalculator.GetBoundingBox(Math.Round(_values[0].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture), _settings.TextStyleTabelle);

            // Each pictogram is centred in its column: 210 + (142.5 − 75) / 2 = 243.75, drawn at
            // 243; each later one moves right by one column width.
            cursor.X = (float)dblWidth + (float)((_subRangeValues - _pictureWidth) / 2);

            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.VerticalToWall));
            // Each part is truncated separately. With a label width of 30 the columns start at 210
            // + 56 = 266, then 408, 551 and 693.
            _firstRow = (int)dblWidth + (int)((_subRangeValues - lableBounding.Width) / 2);

            cursor.X = cursor.X + (float)_subRangeValues;
            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.VerticalToLuminaire));
            _secondRow = (int)dblWidth + (int)((_subRangeValues - lableBounding.Width) / 2) + (int)_subRangeValues;

            cursor.X = cursor.X + (float)_subRangeValues;
            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.HorizontalToLuminaire));
            _thirdRow = (int)dblWidth + (int)((_subRangeValues - lableBounding.Width) / 2) + (int)(_subRangeValues * 2);

            cursor.X = cursor.X + (float)_subRangeValues;                        
            Canvas.Childrens.Add(GfxFactory.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.HorizontalToWall));
            _fourthRow = (int)dblWidth + (int)((_subRangeValues - lableBounding.Width) / 2) + (int)(_subRangeValues * 3);

            cursor.X = cursor.X + (float)_subRangeValues;

            // The cursor moves below the pictograms with a tenth of their height as a gap, and X
            // goes back to the frame offset.
            cursor.Y += _pictureHeight + _pictureHeight / 10;
            cursor.X = frameWidth;
            return cursor;
        }

        private Point2D DrawCompleteDataTable(Point2D cursor, List<EmergencySpacingValues> entries)
        {
            var dummyCursor = cursor;
            // Row pitch is half of the remaining height per mounting height plus half a label box.
            // For example, with height 600, start Y 200, four rows and box height 20: 400 / 4 / 2
            // + 10 = 60.
            var heightLine = (((_settings.Dimensions.Height - cursor.Y) / _settings.LuminaireMountingHeights.Count) / 2) + _largestBoundingBox.Height / 2f;
            // Offsetting by half a pitch puts the text rows between the grid lines: 230, 290, 350
            // and 410 in the example.
            cursor.Y += heightLine / 2;

            for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
            {
                cursor.X = _largestBoundingBox.Width;
                Canvas.Childrens.Add(GfxFactory.Text(_settings.LuminaireMountingHeights[i].ToString(CultureInfo.CurrentCulture), _largestBoundingBox.Width + _mountingHeightWidth / 2, cursor.Y, CanvasWidth,
                    _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));

                // Column order follows the pictograms: border-axial, axial-axial,
                // transverse-transverse and border-transverse. entries must hold at least as many
                // items as there are mounting heights.
                Canvas.Childrens.Add(GfxFactory.Text(Math.Round(entries[i].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture), _firstRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));

                Canvas.Childrens.Add(GfxFactory.Text(Math.Round(entries[i].DistanceAxialAxial, 2).ToString(CultureInfo.CurrentCulture), _secondRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));

                Canvas.Childrens.Add(GfxFactory.Text(Math.Round(entries[i].DistanceTransverseTransverse, 2).ToString(CultureInfo.CurrentCulture), _thirdRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));

                Canvas.Childrens.Add(GfxFactory.Text(Math.Round(entries[i].DistanceBorderTransverse, 2).ToString(CultureInfo.CurrentCulture), _fourthRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, headerHeight: _settings.HeaderHeight));

                cursor.Y += heightLine;
            }

            return dummyCursor;
        }

        private void DrawCoordinateSystem(Point2D dummyCursor)
        {
            var cursor = dummyCursor;
            // Calculating the size of the coordinate system.           
            var y = ((_settings.Dimensions.Height - cursor.Y) / _settings.LuminaireMountingHeights.Count) / 2;
            // Y of the first horizontal line, the smallest Y in the grid; the loop below moves
            // further down.
            var bottomLineY = cursor.Y;
            var styleLine = new StrokeStyle(_settings.TableWidth, _settings.TableColor);

            // Horizontal lines
            for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
            {
                cursor.X = _largestBoundingBox.Width;
                // Horizontal lines run between the left and right borders, one pitch apart (box
                // height / 2 + y equals the text row pitch), giving 200, 260, 320 and 380 in the
                // example, with the loop ending at 440.
                Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D((int)_largestBoundingBox.Height, (int)cursor.Y), new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), styleLine));
               
                cursor.Y += _largestBoundingBox.Height / 2;
                cursor.Y += y;
            }            
            
            // Vertical lines

            var topLineY = cursor.Y;
            for (var i = 1; i < 4; i++)
            {
                // The three separators between the value columns sit one column width apart, right
                // of the mounting-height column.
                Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D((int)(_tableWidth / 4 + _subRangeValues * i) + _verticalBorderLineXLeft, (int)bottomLineY), new MutablePoint2D((int)(_tableWidth / 4 + _subRangeValues * i) + _verticalBorderLineXLeft, (int)topLineY), styleLine));
            }

            // The line between the mounting-height column and the first value column.
            Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D((int)(_verticalBorderLineXLeft + _tableWidth / 4), (int)bottomLineY), new MutablePoint2D((int)(_verticalBorderLineXLeft + _tableWidth / 4), (int)cursor.Y), styleLine));

            Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(_verticalBorderLineXLeft, (int)bottomLineY), new MutablePoint2D(_verticalBorderLineXLeft, (int)cursor.Y), styleLine));

            // Bottom line
            Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(_verticalBorderLineXLeft, (int)cursor.Y), new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), styleLine));

            // The right border, at the same X where the horizontal lines end.
            Canvas.Childrens.Add(GfxFactory.Line(new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)bottomLineY), new MutablePoint2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), styleLine));
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The area of interest is the canvas minus the legend height, with the frame width and
            // frame flag passed through.
            AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth,
                _settings.DrawFrame);
        }

        internal void DrawFrameCompleteCanvas()
        {
            // Replaces the area of interest with one covering the whole canvas before drawing the
            // frame, so the frame surrounds the header as well as the table.
            AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight), _settings.FrameWidth, _settings.DrawFrame);
            DrawFrame();
        }

        protected override void DrawLegend() { throw new NotImplementedException(); }

        protected override int GetLegendHeight() { throw new NotImplementedException(); }

        protected override void DrawCoordinateSystem() { throw new NotImplementedException(); }
    }
}
