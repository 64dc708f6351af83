/*
 * Renders an emergency spacing table as a bitmap: a three-line header, a row of four pictures over
 * the value columns, and one text row per mounting height with four distances from the analytics
 * method. The distances come from the escape-route or the anti-panic calculation, depending on
 * IsEscapeRoute. Create drives the path, and each step hands a cursor to the next. Fields set by
 * CalculatingTableWidthHeight and WriteAllImage are read by the later drawing steps, so the call
 * order inside Create must hold. Header texts and text style backgrounds are written back into the
 * settings object.
 */
using System.Globalization;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Charts.DataImpl;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Eps;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;
namespace Landeno.PhotometrySuite.Charts;
internal class EmergencySpacingTableV2 : DataTableChart, IEmergencySpacingTable
{
    private readonly IEmergencySpacingTableDimensionsCalculator _dimensionsCalculator;
    private readonly IEmergencySpacingTableMethodV2 _method;
    private readonly IEmergencySpacingTableSettings _settings;
    /// <summary>
    /// X positions, in pixels, of the value text in the four value columns. WriteAllImage sets them
    /// and DrawCompleteDataTable reads them.
    /// </summary>
    private float _firstRow;
    private float _fourthRow;
    private SKSize _largestBoundingBox;
    private float _mountingHeightWidth;
    private int _pictureHeight;
    private int _pictureWidth;
    private float _secondRow;
    /// <summary>
    /// Width of each of the four value columns, which share the three quarters of the table to the
    /// right of the mounting height column.
    /// </summary>
    private double _subRangeValues;
    private double _tableWidth;
    private float _thirdRow;
    /// <summary>
    /// Spacing results, one per mounting height. WriteAllImage reads index 0, so this must be
    /// filled before that call.
    /// </summary>
    private List<EmergencySpacingValues> _values;
    /// <summary>
    /// X of the table's left border, equal to the height of the largest mounting-height label; the
    /// right border sits the same distance in from the canvas width.
    /// </summary>
    private int _verticalBorderLineXLeft;
    /// <summary>
    /// The base gets the photometry data built by Core.Module.CreatePhotometryData. The three text
    /// styles are scaled here, once per instance. The other total flux is set to the first entry's
    /// TotalFlux times MaintenanceFactor, so with 1000 and 0.8 the calculation uses 800. First()
    /// throws if Leos is empty.
    /// </summary>
    public EmergencySpacingTableV2(IPhotometryData photometryData, IEmergencySpacingTableSettings settings) : base(Core.Module.CreatePhotometryData(photometryData), settings)
    {
        _settings = settings;
        _settings.HeaderSubHeader.AutoScale(_settings.ScaleFactor);
        _settings.TextStyleTabelle.AutoScale(_settings.ScaleFactor);
        _settings.CollumHeaderTable.AutoScale(_settings.ScaleFactor);
        Data.ChangeModel.SetOtherTotalFlux(Data.ReadModel.Leos.First().TotalFlux * settings.MaintenanceFactor);
        _method = Analytics.Module.CreateEmergencySpacingTableMethodV2();
        _dimensionsCalculator = new EmergencySpacingTableDimensionsCalculator();
    }
    public override IBitmapWrapper Create(GfxFormat gfxFormat)
    {
        base.Create(gfxFormat);
        LoadTextsForHeader();
        // Texts must be loaded before the canvas is drawn, because WriteHeader measures
        // TextForHeader and prints it.
        InitializeCanvas(_settings.Dimensions.Width, _settings.Dimensions.Height, 0, 0);
        DrawBackgroundColor();
        // With DrawFrame set, the frame width is scaled like the text styles, e.g. 2 × 1.5 gives 2
        // (Convert rounds 3.0 → 3? no: 3). IgnoreFrameDistance then forces the header and table
        // start back to the canvas edge.
        var frameWidth = _settings.DrawFrame
            ? Convert.ToInt32(_settings.FrameWidth * _settings.ScaleFactor)
            : 0;
        if (_settings.IgnoreFrameDistance)
        {
            frameWidth = 0;
        }
        CalculatingTableWidthHeight();
        var cursor = WriteHeader(frameWidth);
        _values = [];
        // Results must exist before WriteAllImage, which measures the first value to centre every
        // column's text.
        _values = _settings.IsEscapeRoute ? CalculateSpacingValuesEscapeRoute() : CalculateSpacingValuesAntiPanic();
        if (_settings.DrawTable)
        {
            // DrawCompleteDataTable returns the unchanged table-top cursor, so the grid starts at
            // the same y as the text rows.
            DrawCoordinateSystem(DrawCompleteDataTable(WriteAllImage(cursor, frameWidth), _values));
        }
        else
        {
            DrawCompleteDataTable(WriteAllImage(cursor, frameWidth), _values);
        }
        if (_settings.DrawFrame)
        {
            // The frame is added after the table, so it is drawn over it and spans the whole
            // canvas.
            DrawFrameCompleteCanvas();
        }
        return new BitmapWrapper(Canvas.Transform());
    }
    public override void ValidateAndThrow()
    {
        // Double.Equals treats NaN as equal to NaN, unlike ==, so both a zero and a NaN flux sum
        // fall through to the throw.
        var sum = Data.Calculations.IntegratedFluxes.Sum;
        if (!sum.Equals(0) && !sum.Equals(double.NaN))
        {
            return;
        }
        // The flux problem travels as the inner exception of the table's own rendering exception.
        var innerException = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
        throw new EmergencySpacingTableRenderingException(string.Empty, ExceptionAndMessageStrings.ConeChartRenderIssueString, innerException);
    }
    private void CalculatingTableWidthHeight()
    {
        // The widest and tallest mounting-height label in the table style sets the border insets
        // and the label column offset.
        _largestBoundingBox = _dimensionsCalculator.GetLargestBoundingBox(_settings.LuminaireMountingHeights,
            _settings.TextStyleTabelle);
        _verticalBorderLineXLeft = (int)_largestBoundingBox.Height;
        // The square root of a square is the absolute value, so this is |Width − 2·inset|.
        // Example: width 800, inset 20 gives 760.
        _tableWidth =
            Math.Sqrt(Math.Pow(
                _settings.Dimensions.Width - (int)_largestBoundingBox.Height - _verticalBorderLineXLeft, 2));
        var rightBorderXValue = _settings.Dimensions.Width - (int)_largestBoundingBox.Height;
        // This is the mounting height column, a quarter of the table width: 760 / 4 = 190.
        _mountingHeightWidth =
            (float)Math.Sqrt(Math.Pow((_verticalBorderLineXLeft + _tableWidth / 4) - _verticalBorderLineXLeft, 2));
        // The space from the column edge (20 + 190 = 210) to the right border (780) is split four
        // ways: 570 / 4 = 142.5 per value column.
        _subRangeValues = Math.Sqrt(Math.Pow(rightBorderXValue - (_verticalBorderLineXLeft + _tableWidth / 4), 2)) / 4;
        // Pictures are square, an eighth of the shorter side with integer division, e.g. 800×600
        // gives 75.
        var calculator = Math.Min(_settings.Dimensions.Width, _settings.Dimensions.Height);
        _pictureWidth = calculator / 8;
        _pictureHeight = calculator / 8;
    }
    private List<EmergencySpacingValues> CalculateSpacingValuesEscapeRoute()
    {
        // Results are used in the order the method returns them, and row i of the table pairs them
        // with mounting height i.
        return _method.CalculateEmergencyDistancesDinEn1838_2025(Data, _settings.LuminaireMountingHeights.ToArray(),
            _settings.SpacingTableInputParams.EMinCenterLine, _settings.SpacingTableInputParams.MaxDiversity,
            _settings.SpacingTableInputParams.EscapeRouteWidth).Select(distances =>
            new EmergencySpacingValues(distances.DistanceBorderTransverse, distances.DistanceTransverseTransverse,
                distances.DistanceAxialAxial, distances.DistanceBorderAxial)).ToList();
    }

    private List<EmergencySpacingValues> CalculateSpacingValuesAntiPanic()
    {
        // Sorted back into the order of LuminaireMountingHeights, so each result matches its row label.
        var heights = _settings.LuminaireMountingHeights.ToArray();
        // IndexOf matches by exact equality of the height values. A result whose height is missing
        // gets −1 and sorts first. OrderBy is stable, so results sharing an index keep their
        // returned order.
        return _method
            .CalculateAntiPanicDistancesDinEn1838Parallel(Data, heights,
                _settings.SpacingTableInputParams.EMinCenterLine, _settings.SpacingTableInputParams.MaxDiversity)
            .OrderBy(x => Array.IndexOf(heights, x.LightPointHeight)).Select(distances =>
                new EmergencySpacingValues(distances.DistanceBorderTransverse, distances.DistanceTransverseTransverse,
                    distances.DistanceAxialAxial, distances.DistanceBorderAxial)).ToList();
    }
    private void DrawBackgroundColor()
    {
        // The fill covers the whole canvas. The same colour becomes the background of all three
        // text styles, so text boxes blend into it.
        var colorForTheBackground = Gfx.StrokeAndFillStyle(1, DialColors.Transparent, Settings.FrameFillColor);
        _settings.TextStyleTabelle.Background = new DialColorWrapper(_settings.FrameFillColor);
        _settings.HeaderSubHeader.Background = new DialColorWrapper(_settings.FrameFillColor);
        _settings.CollumHeaderTable.Background = new DialColorWrapper(_settings.FrameFillColor);
        Canvas.Childrens.Add(Gfx.Rectangle(new Point2D(0, 0), new Size2D(_settings.Dimensions.Width, _settings.Dimensions.Height), colorForTheBackground));
    }
    private void LoadTextsForHeader()
    {
        // The chosen label is placed into the default header and centre-line texts.
        var escapeRouteType = _settings.IsEscapeRoute
            ? Defaults.EmergencySpacingTableEscapeRoute
            : Defaults.EmergencySpacingTableAntiPanicField;
        // Only empty texts get defaults. The results are stored back into the settings, so a later
        // Create keeps them and does not rebuild them, even if IsEscapeRoute changed.
        _settings.TextForHeader = string.IsNullOrEmpty(_settings.TextForHeader)
            ? string.Format(Defaults.EmergencySpacingTableHeader, escapeRouteType)
            : _settings.TextForHeader;
        _settings.TextForEscapeRoutesCenter = string.IsNullOrEmpty(_settings.TextForEscapeRoutesCenter)
            ? string.Format(Defaults.EmergencySpacingEscapeRoutesCenter, escapeRouteType,
                    Math.Round(_settings.SpacingTableInputParams.EMinCenterLine, 2).ToString(CultureInfo.CurrentCulture))
                : _settings.TextForEscapeRoutesCenter;
        // A supplied text may still carry a {0} placeholder. It is filled with the unrounded
        // EMinCenterLine, whereas the default text uses the value rounded to two decimals.
        if (_settings.TextForEscapeRoutesCenter.Contains("{0}"))
        {
            _settings.TextForEscapeRoutesCenter = string.Format(_settings.TextForEscapeRoutesCenter, _settings.SpacingTableInputParams.EMinCenterLine);
        }
        _settings.TextForMaintenanceFactor = string.IsNullOrEmpty(_settings.TextForMaintenanceFactor)
            ? string.Format(Defaults.EmergencySpacingMaintenanceFactor, Math.Round(_settings.MaintenanceFactor, 2).ToString(CultureInfo.CurrentCulture))
            : _settings.TextForMaintenanceFactor;
        // The same placeholder handling for the maintenance factor text, again with the unrounded
        // value.
        if (_settings.TextForMaintenanceFactor.Contains("{0}"))
        {
            _settings.TextForMaintenanceFactor = string.Format(_settings.TextForMaintenanceFactor, _settings.MaintenanceFactor);
        }
        _settings.HeaderMountingHeight = string.IsNullOrEmpty(_settings.HeaderMountingHeight)
            ? Defaults.MountingHeight
            : _settings.HeaderMountingHeight;
    }
    private SKPoint WriteHeader(int frameWidth)
    {
        // Only the main header is measured, and its height serves as the line step for all three
        // header lines.
        var textHeaderSizes = _dimensionsCalculator.GetBoundingBox(_settings.TextForHeader, _settings.HeaderSubHeader);
        var cursor = new SKPoint(frameWidth, frameWidth + 5);
        Canvas.Childrens.Add(Gfx.Text(_settings.TextForHeader, cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeader, false, null, _settings.HeaderHeight));
        cursor.Y += textHeaderSizes.Height;
        Canvas.Childrens.Add(Gfx.Text(_settings.TextForEscapeRoutesCenter, cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeader, false, null, _settings.HeaderHeight));
        cursor.Y += textHeaderSizes.Height;
        Canvas.Childrens.Add(Gfx.Text(_settings.TextForMaintenanceFactor, cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeader, false, null, 0));
        // A gap of half a line is left after the third line before the picture row.
        cursor.Y += (int)(textHeaderSizes.Height * 1.5);
        // The column title is centred on the middle of the mounting height column and placed near
        // the bottom of the picture row, pictureHeight minus half a label height below the cursor.
        // The cursor is not advanced, so the pictures start at the same y.
        Canvas.Childrens.Add(Gfx.Text(_settings.HeaderMountingHeight,
            _largestBoundingBox.Width + (_mountingHeightWidth / 2) -
            (_dimensionsCalculator.GetBoundingBox(_settings.HeaderMountingHeight, _settings.CollumHeaderTable).Width / 2),
            cursor.Y + _pictureHeight - _largestBoundingBox.Height / 2, CanvasWidth, _settings.CollumHeaderTable));
        return cursor;
    }
    private SKPoint WriteAllImage(SKPoint cursor, int frameWidth)
    {
        // This is the left edge of the first value column: 20 + 190 = 210 in the running example.
        var lengthForPictures = _verticalBorderLineXLeft + (_tableWidth / 4);
        // The first border-axial value's width stands in for every value when centring the text in
        // all four columns.
        var textSize = _dimensionsCalculator.GetBoundingBox(Math.Round(_values[0].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture), _settings.TextStyleTabelle);
        using (var stream = new MemoryStream(Defaults.VerticalToWall))
        {
            using (var bitmap = SKBitmap.Decode(stream))
            {
                // The picture is centred in its column: 210 + (142.5 − 75) / 2 = 243.75. It is
                // truncated to 243 when placed.
                cursor.X = (float)lengthForPictures + (float)((_subRangeValues - _pictureWidth) / 2);
                // Only this picture is decoded, resized to the picture size and re-encoded as PNG
                // at quality 100. The other three byte arrays are passed to Gfx.Image as they are.
                using (var resizedImage = SKImage.FromBitmap(bitmap.Resize(new SKImageInfo(_pictureWidth, _pictureHeight), default(SKSamplingOptions))))
                {
                    using (var data = resizedImage.Encode(SKEncodedImageFormat.Png, 100))
                    {
                        var imageData = data.ToArray();
                        Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, imageData));
                        // Text x is the column start plus half the spare width. With text width
                        // 30: 210 + 56 = 266. The later columns add (int)(k·142.5), which gives
                        // 408, 551 and 693.
                        _firstRow = (int)lengthForPictures + (int)((_subRangeValues - textSize.Width) / 2);
                        cursor.X += (float)_subRangeValues;
                    }
                }
            }
        }
        Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.VerticalToLuminaire));
        _secondRow = (int)lengthForPictures + (int)((_subRangeValues - textSize.Width) / 2) + (int)_subRangeValues;
        cursor.X += (float)_subRangeValues;
        Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.HorizontalToLuminaire));
        _thirdRow = (int)lengthForPictures + (int)((_subRangeValues - textSize.Width) / 2) + (int)(_subRangeValues * 2);
        cursor.X += (float)_subRangeValues;
        Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.HorizontalToWall));
        _fourthRow = (int)lengthForPictures + (int)((_subRangeValues - textSize.Width) / 2) + (int)(_subRangeValues * 3);
        cursor.X += (float)_subRangeValues;
        // The table starts one picture height plus a tenth below the pictures (75 + 7 = 82,
        // integer division), and back at the frame edge.
        cursor.Y += _pictureHeight + (_pictureHeight / 10);
        cursor.X = frameWidth;
        return cursor;
    }
    private SKPoint DrawCompleteDataTable(SKPoint cursor, List<EmergencySpacingValues> entries)
    {
        //Tabelle vorbereiten
        var cursorTableStart = cursor;
        // Row pitch is half the remaining height per row plus half a label height. Example: (600 −
        // 200) / 4 / 2 + 10 = 60. This is float division, so a zero count yields infinity and the
        // loop never runs.
        var heightOfDataLine = (_settings.Dimensions.Height - cursor.Y) / _settings.LuminaireMountingHeights.Count / 2 + (_largestBoundingBox.Height / 2);
        // Text rows sit half a pitch below the grid lines: the first at +30, then +90, +150 and so
        // on.
        cursor.Y += heightOfDataLine / 2;
        for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
        {
            cursor.X = _largestBoundingBox.Width;
            Canvas.Childrens.Add(Gfx.Text(_settings.LuminaireMountingHeights[i].ToString(CultureInfo.CurrentCulture), _largestBoundingBox.Width + (_mountingHeightWidth / 2), cursor.Y, CanvasWidth, _settings.TextStyleTabelle, false, null, _settings.HeaderHeight));
            // Column order is border-axial, axial-axial, transverse-transverse, border-transverse,
            // matching the four pictures. entries must hold at least as many items as there are
            // mounting heights.
            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture), _firstRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, false, null, _settings.HeaderHeight));
            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceAxialAxial, 2).ToString(CultureInfo.CurrentCulture), _secondRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, false, null, _settings.HeaderHeight));
            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceTransverseTransverse, 2).ToString(CultureInfo.CurrentCulture), _thirdRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, false, null, _settings.HeaderHeight));
            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceBorderTransverse, 2).ToString(CultureInfo.CurrentCulture), _fourthRow, cursor.Y, CanvasWidth, _settings.TextStyleTabelle, false, null, _settings.HeaderHeight));
            cursor.Y += heightOfDataLine;
        }
        return cursorTableStart;
    }
    private void DrawCoordinateSystem(SKPoint dummyCursor)
    {
        var cursor = dummyCursor;
        // This omits the half-label term, which the loop adds separately. The step therefore
        // equals the text row pitch (50 + 10 = 60), and lines fall midway between text rows.
        var heightOfDataLine = (_settings.Dimensions.Height - cursor.Y) / _settings.LuminaireMountingHeights.Count / 2;
        var cursorYCoordinateStart = cursor.Y;
        var strokeStyleForLines = new StrokeStyle(_settings.TableWidth, _settings.TableColor);
        for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
        {
            cursor.X = _largestBoundingBox.Width;
            // Each row's top line runs from the left inset to the right inset.
            Canvas.Childrens.Add(Gfx.Line(new Point2D((int)_largestBoundingBox.Height, (int)cursor.Y), new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), strokeStyleForLines));
            cursor.Y += (_largestBoundingBox.Height / 2);
            cursor.Y += heightOfDataLine;
        }
        var cursorYCoordinateStop = cursor.Y;
        // These are the three separators between the value columns. Example: (int)(190 + 142.5) +
        // 20 = 352.
        for (var i = 1; i < 4; i++)
        {
            Canvas.Childrens.Add(Gfx.Line(new Point2D((int)(_tableWidth / 4 + (_subRangeValues * i)) + _verticalBorderLineXLeft, (int)cursorYCoordinateStart), new Point2D((int)(_tableWidth / 4 + (_subRangeValues * i)) + _verticalBorderLineXLeft, (int)cursorYCoordinateStop), strokeStyleForLines));
        }
        // After the inner separators come the mounting height column's right edge, the left
        // border, the bottom line and the right border, all reaching the last y.
        Canvas.Childrens.Add(Gfx.Line(new Point2D((int)(_verticalBorderLineXLeft + (_tableWidth / 4)), (int)cursorYCoordinateStart), new Point2D((int)(_verticalBorderLineXLeft + (_tableWidth / 4)), (int)cursor.Y), strokeStyleForLines));
        Canvas.Childrens.Add(Gfx.Line(new Point2D(_verticalBorderLineXLeft, (int)cursorYCoordinateStart), new Point2D(_verticalBorderLineXLeft, (int)cursor.Y), strokeStyleForLines));
        Canvas.Childrens.Add(Gfx.Line(new Point2D(_verticalBorderLineXLeft, (int)cursor.Y), new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), strokeStyleForLines));
        Canvas.Childrens.Add(Gfx.Line(new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursorYCoordinateStart), new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), strokeStyleForLines));
    }
    protected override void GetCoordinateSystem(int legendHeight)
    {
        // The area of interest excludes the legend height at the bottom.
        AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth,
            _settings.DrawFrame);
    }
    internal void DrawFrameCompleteCanvas()
    {
        // This replaces the area of interest with the full canvas, so DrawFrame outlines the whole
        // picture rather than the legend-reduced area.
        AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight), _settings.FrameWidth, _settings.DrawFrame);
        DrawFrame();
    }
}
