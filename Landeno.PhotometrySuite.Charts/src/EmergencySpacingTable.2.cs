/*
 * Renders an emergency lighting spacing table as a bitmap: a three-line header, a row of four
 * pictograms, and one text row per luminaire mounting height with four spacing distances. The
 * constructor scales the luminaire flux by the maintenance factor. Create then fills in the header
 * texts, paints the background, computes the column geometry and draws the header. It next asks
 * the analytics method for escape-route or anti-panic distances, places the pictograms and writes
 * the rows. Fields set by CalculatingTableWidthHeight and WriteAllImage, such as margins, column X
 * positions and picture size, are read by later steps, so that call order must hold.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.DataImpl;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.ErrorHandling;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using ConversionFactors = Landeno.PhotometrySuite.Core.DataInterface.ConversionFactors;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Public;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Landeno.PhotometrySuite.Charts;

internal class EmergencySpacingTable : DataTableChart, IEmergencySpacingTable
{
    private readonly IEmergencySpacingTableDimensionsCalculator _dimensionsCalculator;
    private readonly IEmergencySpacingTableSettings _settings;
    private readonly IEmergencySpacingTableMethodV2 _method;
    /// <summary>
    /// Size of the mounting-height labels. Its height also serves as the left margin and the right
    /// margin of the table.
    /// </summary>
    private SKSize _largestBoundingBox;
    private double _tableWidth;
    /// <summary>
    /// Width of each of the four distance columns.
    /// </summary>
    private double _subRangeValues;
    private int _verticalBorderLineXLeft;
    /// <summary>
    /// _firstRow to _fourthRow hold the X positions at which the four distance values of every row
    /// are written. WriteAllImage sets them.
    /// </summary>
    private float _secondRow;
    private float _firstRow;
    private float _thirdRow;
    private float _fourthRow;
    /// <summary>
    /// Width of the mounting-height column, which is a quarter of _tableWidth.
    /// </summary>
    private float _mountingHeightWidth;
    private int _pictureWidth;
    private int _pictureHeight;
    /// <summary>
    /// Holds one entry per mounting height, read by position i alongside
    /// LuminaireMountingHeights[i].
    /// </summary>
    private List<EmergencySpacingValues> _values;


    public EmergencySpacingTable(IPhotometryData photometryData,  IEmergencySpacingTableSettings settings)
        : base(Core.Module.CreatePhotometryData(photometryData), settings)
    {
        _settings = settings;
        // Text sizes are scaled once here, so every later measurement and draw uses the scaled
        // styles.
        _settings.HeaderSubHeader.AutoScale(_settings.ScaleFactor);
        _settings.TextStyleTabelle.AutoScale(_settings.ScaleFactor);
        _settings.CollumHeaderTable.AutoScale(_settings.ScaleFactor);
        // Sets the first LEO's total flux times the maintenance factor before any spacing
        // calculation, e.g. 1000 lm × 0.8 = 800 lm. First throws if there is no LEO.
        this.Data.ChangeModel.SetOtherTotalFlux(this.Data.ReadModel.Leos.First().TotalFlux * settings.MaintenanceFactor, 0, 0);
        _method = Analytics.Module.CreateEmergencySpacingTableMethodV2();
        _dimensionsCalculator = new EmergencySpacingTableDimensionsCalculator();
    }

    public override IBitmapWrapper Create(GfxFormat gfxFormat)
    {
        base.Create(gfxFormat);
        
        // Header texts are resolved before anything is drawn, because WriteHeader both measures
        // and prints them.
        LoadTextsForHeader();
        InitializeCanvas(_settings.Dimensions.Width, _settings.Dimensions.Height);

        // Painted first so the background is the lowest child. It also sets the text-style
        // backgrounds used by all later text.
        DrawBackgroundColor();

        // Convert.ToInt32 rounds half to even, so FrameWidth 2.5 at scale 1 gives 2.
        // IgnoreFrameDistance zeroes this offset, but the frame is still drawn when DrawFrame is
        // set.
        var frameWidth = _settings.DrawFrame ? Convert.ToInt32(_settings.FrameWidth * _settings.ScaleFactor) : 0;

        if (_settings.IgnoreFrameDistance)
        {
            frameWidth = 0;
        }

        // Must run before WriteHeader, which places the mounting-height caption from the margin,
        // column and picture sizes computed here.
        CalculatingTableWidthHeight();
        var cursor = WriteHeader(frameWidth);

        _values = [];
        // The values must exist before WriteAllImage, which measures _values[0] to center the
        // columns; an empty result throws there.
        _values = _settings.IsEscapeRoute ? CalculateSpacingValuesEscapeRoute() : CalculateSpacingValuesAntiPanic();

        // Returns the cursor below the pictograms, with X reset to the frame offset.
        var dummyCursor = WriteAllImage(cursor, frameWidth); 
        // The table text is written in both branches. Only with DrawTable is the grid drawn, and
        // it starts from the same top Y because DrawCompleteDataTable returns its input cursor
        // unchanged.
        if (_settings.DrawTable)
        {
            dummyCursor = DrawCompleteDataTable(dummyCursor, _values);
            DrawCoordinateSystem(dummyCursor);
        }
        else
        {
            DrawCompleteDataTable(dummyCursor, _values);
        }


        if (_settings.DrawFrame)
        {
            DrawFrameCompleteCanvas();
        }  
        
        return new BitmapWrapper(Canvas.Transform());
    }

    public override bool IsAvailable()
    {
        throw new NotSupportedException();
    }

    public override void ValidateAndThrow()
    {
        // Passes only when the integrated flux sum is neither zero nor NaN; Double.Equals treats
        // NaN as equal to NaN, unlike ==. Otherwise a flux-is-zero exception is thrown, wrapped in
        // the table rendering exception.
        if (!Data.Calculations.IntegratedFluxes.Sum.Equals(0.0) && !Data.Calculations.IntegratedFluxes.Sum.Equals(double.NaN))
        {
            return;
        }

        var luminaireFluxIsZeroException = new LuminaireFluxIsZeroException("idOmega",
            ExceptionAndMessageStrings.LuminaireFluxIsZeroString);

        throw new EmergencySpacingTableRenderingException(string.Empty,
            ExceptionAndMessageStrings.ConeChartRenderIssueString,
            luminaireFluxIsZeroException);
    }

    private void CalculatingTableWidthHeight()
    {
        _largestBoundingBox = _dimensionsCalculator.GetLargestBoundingBox(_settings.LuminaireMountingHeights, _settings.TextStyleTabelle);
        // The label height is used as the left margin, and the same height is left free on the
        // right.
        _verticalBorderLineXLeft = (int)_largestBoundingBox.Height;
        // Taking the square root of a square gives the absolute value, here the width minus the
        // label height on each side. Example: width 800 and label height 20 give a left edge of
        // 20, a table width of 760, a right border at 780, a mounting column of 190, and distance
        // columns of |780 - 210| / 4 = 142.5.
        _tableWidth =
            Math.Sqrt(Math.Pow(_settings.Dimensions.Width - (int)_largestBoundingBox.Height - _verticalBorderLineXLeft,
                2));
        var rightBorderLineX = _settings.Dimensions.Width - (int)_largestBoundingBox.Height;
        // The left-border terms cancel, leaving |_tableWidth / 4|.
        _mountingHeightWidth = (float)Math.Sqrt(Math.Pow(_verticalBorderLineXLeft + _tableWidth / 4 - _verticalBorderLineXLeft, 2));

        // The span from the mounting column's right edge to the right border, split into four
        // equal distance columns.
        _subRangeValues =
            Math.Sqrt(Math.Pow(rightBorderLineX - (_verticalBorderLineXLeft + _tableWidth / 4), 2)) / 4;

        var shorterDimension = Math.Min(_settings.Dimensions.Width, _settings.Dimensions.Height);

        
        // Pictograms are square, an eighth of the shorter canvas side by integer division; 800x600
        // gives 75.
        _pictureWidth = shorterDimension/8;
        _pictureHeight = shorterDimension/8;
        
    }

    private List<EmergencySpacingValues> CalculateSpacingValuesEscapeRoute()
    {
        // Escape-route spacing per mounting height, from the center-line and half-width minimum
        // illuminance, the diversity limit and the route width. Results keep the order the method
        // returns. EmergencySpacingValues takes border-transverse, transverse-transverse,
        // axial-axial and border-axial, in that order.
        return _method!.CalculateEmergencyDistancesDinEn1838_2019(Data,
                _settings!.LuminaireMountingHeights.ToArray(),
                _settings.SpacingTableInputParams.EMinCenterLine,
                _settings.SpacingTableInputParams.EMinHalfWidth,
                _settings.SpacingTableInputParams.MaxDiversity,
                _settings.SpacingTableInputParams.EscapeRouteWidth)
            .Select(t =>
                new EmergencySpacingValues(t.DistanceBorderTransverse,
                    t.DistanceTransverseTransverse,
                    t.DistanceAxialAxial,
                    t.DistanceBorderAxial))
            .ToList();
    }

    private List<EmergencySpacingValues> CalculateSpacingValuesAntiPanic()
    {
        // Anti-panic results are sorted by the position of their light point height in
        // LuminaireMountingHeights, so result i lines up with row i. A height not in the list gets
        // index -1 and sorts first.
        return _method.CalculateAntiPanicDistancesDinEn1838(Data,
                _settings!.LuminaireMountingHeights.ToArray(),
                _settings.SpacingTableInputParams.EMinCenterLine,
                _settings.SpacingTableInputParams.MaxDiversity)
            .OrderBy(t => _settings.LuminaireMountingHeights.IndexOf(t.LightPointHeight))
            .Select(t =>
                new EmergencySpacingValues(t.DistanceBorderTransverse,
                    t.DistanceTransverseTransverse,
                    t.DistanceAxialAxial,
                    t.DistanceBorderAxial))
            .ToList();
    }

    /// <summary>
    /// Fills the whole canvas with FrameFillColor under a transparent outline. It also gives the
    /// three text styles the same background, so text boxes take the canvas color.
    /// </summary>
    private void DrawBackgroundColor()
    {
        var backgroundStyle = Gfx
            .StrokeAndFillStyle(lineWidth: 1.0,
                strokeColor: DialColors.Transparent,
                fillColor: Settings.FrameFillColor);

        _settings.TextStyleTabelle.Background = new DialColorWrapper(_settings.FrameFillColor);
        _settings.HeaderSubHeader.Background = new DialColorWrapper(_settings.FrameFillColor);
        _settings.CollumHeaderTable.Background = new DialColorWrapper(_settings.FrameFillColor);

        Canvas.Childrens.Add(Gfx
            .Rectangle(new Point2D(0, 0), new Size2D(_settings.Dimensions.Width, _settings.Dimensions.Height),
                backgroundStyle));
    }

    /// <summary>
    /// Each header text falls back to a Defaults template when empty. The template receives the
    /// method name and a value rounded to two decimals in the current culture; a null template
    /// becomes an empty string.
    /// </summary>
    private void LoadTextsForHeader()
    {
        var methodType = _settings.IsEscapeRoute ? Defaults.EmergencySpacingTableEscapeRoute : Defaults.EmergencySpacingTableAntiPanicField;

        _settings.TextForHeader =
            string.IsNullOrEmpty(_settings.TextForHeader)
                ? string.Format(Defaults.EmergencySpacingTableHeader ?? "", methodType)
                : _settings.TextForHeader;
        _settings.TextForEscapeRoutesCenter =
            string.IsNullOrEmpty(_settings.TextForEscapeRoutesCenter)
                ? string.Format(Defaults.EmergencySpacingEscapeRoutesCenter ?? "", methodType, Math.Round(_settings.SpacingTableInputParams.EMinCenterLine, 2).ToString(CultureInfo.CurrentCulture))
                : _settings.TextForEscapeRoutesCenter;

        // A caller-supplied text may still hold a {0} placeholder, which is filled with the
        // unrounded minimum center-line value.
        if (_settings.TextForEscapeRoutesCenter.Contains("{0}"))
        {
            _settings.TextForEscapeRoutesCenter =
                string.Format(_settings.TextForEscapeRoutesCenter, _settings.SpacingTableInputParams.EMinCenterLine);
        }

        _settings.TextForMaintenanceFactor =
            string.IsNullOrEmpty(_settings.TextForMaintenanceFactor)
                ? string.Format(Defaults.EmergencySpacingMaintenanceFactor ?? "", Math.Round(_settings.MaintenanceFactor, 2).ToString(CultureInfo.CurrentCulture))
                : _settings.TextForMaintenanceFactor;

        // As above, a leftover {0} receives the unrounded maintenance factor.
        if (_settings.TextForMaintenanceFactor.Contains("{0}"))
        {
            _settings.TextForMaintenanceFactor =
                string.Format(_settings.TextForMaintenanceFactor, _settings.MaintenanceFactor);
        }

        _settings.HeaderMountingHeight = string.IsNullOrEmpty(_settings.HeaderMountingHeight) ? Defaults.MountingHeight : _settings.HeaderMountingHeight;
    }

    /// <summary>
    /// Draws the header and the mounting-height caption, then returns the cursor at the top of the
    /// pictogram row.
    /// </summary>
    private SKPoint WriteHeader(int frameWidth)
    {
        // The header's own height sets the line step for all three header lines.
        var boundingBox = _dimensionsCalculator.GetBoundingBox(_settings.TextForHeader, _settings.HeaderSubHeader);
        // Starts at the frame offset, 5 units lower.
        var cursor = new SKPoint(frameWidth, frameWidth+5);
        Canvas.Childrens.Add(Gfx.Text(_settings.TextForHeader, cursor.X, cursor.Y, CanvasWidth,
            _settings.HeaderSubHeader, false,
            heigth: _settings.HeaderHeight));
        cursor.Y += boundingBox.Height;

        Canvas.Childrens.Add(Gfx.Text(_settings.TextForEscapeRoutesCenter, cursor.X, cursor.Y, CanvasWidth,
            _settings.HeaderSubHeader, false,
            heigth: _settings.HeaderHeight));
        cursor.Y += boundingBox.Height;

        Canvas.Childrens.Add(Gfx.Text(_settings.TextForMaintenanceFactor, cursor.X, cursor.Y, CanvasWidth,
            _settings.HeaderSubHeader, false,
            heigth: 0));
        // The maintenance line is followed by one and a half steps, truncated; a height of 14
        // gives 21.
        cursor.Y += (int)(boundingBox.Height * 1.5);

        // Centers the caption in the mounting-height column and sets it near the bottom of the
        // pictogram row. x is the label width plus the column width / 2 minus the caption width /
        // 2. y is the row top plus the picture height minus the label height / 2.
        Canvas.Childrens.Add(Gfx.Text(_settings.HeaderMountingHeight, _largestBoundingBox.Width + _mountingHeightWidth / 2 - _dimensionsCalculator.GetBoundingBox(_settings.HeaderMountingHeight, _settings.CollumHeaderTable).Width / 2, cursor.Y + _pictureHeight - _largestBoundingBox.Height / 2, CanvasWidth,
          _settings.CollumHeaderTable, false,
          heigth: 0));

        return cursor;
    }

    /// <summary>
    /// Places the four pictograms, each centered in one distance column, and records the X at which
    /// that column's values are written.
    /// </summary>
    private SKPoint WriteAllImage(SKPoint cursor, int frameWidth)
    {
        // Here this is the left edge of the first distance column, that is, the border plus the
        // mounting column.
        var rightBorderLineX = _verticalBorderLineXLeft + _tableWidth / 4;
        // The width of one sample value is used to center the text in all four columns.
        var boundingBox = _dimensionsCalculator.GetBoundingBox(Math.Round(_values[0].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture), _settings.TextStyleTabelle);

        // Only this pictogram is decoded, resized to the picture size and re-encoded as PNG. The
        // other three pass their Defaults bytes straight to Gfx.Image along with the size.
        using (var memoryStream = new MemoryStream(Defaults.VerticalToWall))
        using (var originalBitmap = SKBitmap.Decode(memoryStream))
        {
            // Centers the picture in its column; with a column of 142.5 and a picture of 75, the
            // offset is 33.75.
            cursor.X = (float)rightBorderLineX + (float)((_subRangeValues - _pictureWidth) / 2);


            // Skalieren des Bildes
            using (SKImage newImage =
                   SKImage.FromBitmap(
                       originalBitmap.Resize(new SKImageInfo(_pictureWidth, _pictureHeight), default(SKSamplingOptions))))
            using (SKData data = newImage.Encode(SKEncodedImageFormat.Png, 100))
            {
                var buffer = data.ToArray();
                Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, buffer));

                // Text X is the column start plus half the space left beside the sample width,
                // truncated to an int. The next columns add one, two and three column widths.
                _firstRow = (int)rightBorderLineX + (int)((_subRangeValues - boundingBox.Width) / 2);
                cursor.X += (float)_subRangeValues;
            }
        }

        Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.VerticalToLuminaire));
        _secondRow = (int)rightBorderLineX + (int)((_subRangeValues - boundingBox.Width) / 2) + (int)_subRangeValues;
        cursor.X += (float)_subRangeValues;

        Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.HorizontalToLuminaire));
        _thirdRow = (int)rightBorderLineX + (int)((_subRangeValues - boundingBox.Width) / 2) + (int)(_subRangeValues * 2);
        cursor.X += (float)_subRangeValues;

        Canvas.Childrens.Add(Gfx.Image((int)cursor.X, (int)cursor.Y, _pictureWidth, _pictureHeight, Defaults.HorizontalToWall));
        _fourthRow = (int)rightBorderLineX + (int)((_subRangeValues - boundingBox.Width) / 2) + (int)(_subRangeValues * 3);
        cursor.X += (float)_subRangeValues;

        // Moves below the pictures, leaving a tenth of their height as a gap (75 + 7 = 82), and
        // moves X back to the frame offset.
        cursor.Y += _pictureHeight + _pictureHeight / 10;
        cursor.X = frameWidth;

        return cursor;
    }

    /// <summary>
    /// Writes one text row per mounting height: the height itself and four distances at the X
    /// positions from WriteAllImage. entries must have at least as many items as there are heights.
    /// </summary>
    private SKPoint DrawCompleteDataTable(SKPoint cursor, List<EmergencySpacingValues> entries)
    {
        // SKPoint is a struct, so this copy keeps the incoming top, which is what the method
        // returns.
        var dummyCursor = cursor;
        // Each row gets half the remaining height per height plus half a label height. With height
        // 600, top 200, four heights and label 20: 400 / 4 / 2 + 10 = 60. The first row starts
        // half a gap lower, at 230.
        var rowGap = ((_settings.Dimensions.Height - cursor.Y) / _settings.LuminaireMountingHeights.Count / 2f) + _largestBoundingBox.Height/2;
        cursor.Y += rowGap/2;

        for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
        {
            cursor.X = _largestBoundingBox.Width;

            Canvas.Childrens.Add(Gfx.Text(_settings.LuminaireMountingHeights[i].ToString(CultureInfo.CurrentCulture), _largestBoundingBox.Width + _mountingHeightWidth / 2, cursor.Y, CanvasWidth,
                _settings.TextStyleTabelle, false,
                heigth: _settings.HeaderHeight));

            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceBorderAxial, 2).ToString(CultureInfo.CurrentCulture), _firstRow, cursor.Y, CanvasWidth,
              _settings.TextStyleTabelle, false,
              heigth: _settings.HeaderHeight));

            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceAxialAxial, 2).ToString(CultureInfo.CurrentCulture), _secondRow, cursor.Y, CanvasWidth,
              _settings.TextStyleTabelle, false,
              heigth: _settings.HeaderHeight));

            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceTransverseTransverse, 2).ToString(CultureInfo.CurrentCulture), _thirdRow, cursor.Y, CanvasWidth,
              _settings.TextStyleTabelle, false,
              heigth: _settings.HeaderHeight));

            Canvas.Childrens.Add(Gfx.Text(Math.Round(entries[i].DistanceBorderTransverse, 2).ToString(CultureInfo.CurrentCulture), _fourthRow, cursor.Y, CanvasWidth,
              _settings.TextStyleTabelle, false,
              heigth: _settings.HeaderHeight));

            cursor.Y += rowGap;
        }

        return dummyCursor;
    }

    private void DrawCoordinateSystem(SKPoint dummyCursor)
    {
        var cursor = dummyCursor;
        // Uses the same step as the text rows, because the label half-height is added inside the
        // loop. In the example, lines fall at 200, 260, 320 and 380 with the bottom at 440, so
        // each text row sits between two lines.
        var rowGap = ((_settings.Dimensions.Height - cursor.Y) / _settings.LuminaireMountingHeights.Count / 2f);

        var cursorBottomY = cursor.Y;

        var lineStyle = new Landeno.PhotometrySuite.Gfx.Eps.StrokeStyle(_settings.TableWidth, _settings.TableColor);


        float bottomCursorY = 0;
        for (var i = 0; i < _settings.LuminaireMountingHeights.Count; i++)
        {
            cursor.X = _largestBoundingBox.Width;

            Canvas.Childrens.Add(Gfx.Line(new Point2D((int)_largestBoundingBox.Height, (int)cursor.Y), new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), lineStyle));

            cursor.Y += _largestBoundingBox.Height / 2;
            cursor.Y += rowGap;
            
        }

        bottomCursorY = cursor.Y;

        // Three dividers between the four distance columns, at the column start plus one to three
        // column widths.
        for (int i = 1; i < 4; i++)
        {
            Canvas.Childrens.Add(Gfx.Line(new Point2D((int)(_tableWidth / 4 + _subRangeValues * i) + _verticalBorderLineXLeft, (int)cursorBottomY), new Point2D((int)(_tableWidth / 4 + _subRangeValues * i) + _verticalBorderLineXLeft, (int)bottomCursorY), lineStyle));
        }

        // Divider between the mounting-height column and the first distance column. The following
        // lines close the left, bottom and right sides, with the right side at the width minus the
        // label height.
        Canvas.Childrens.Add(Gfx.Line(new Point2D((int)(_verticalBorderLineXLeft + _tableWidth / 4), (int)cursorBottomY), new Point2D((int)(_verticalBorderLineXLeft + _tableWidth / 4), (int)cursor.Y), lineStyle));

        Canvas.Childrens.Add(Gfx.Line(new Point2D(_verticalBorderLineXLeft, (int)cursorBottomY), new Point2D(_verticalBorderLineXLeft, (int)cursor.Y), lineStyle));


        Canvas.Childrens.Add(Gfx.Line(new Point2D(_verticalBorderLineXLeft, (int)cursor.Y), new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), lineStyle));

        Canvas.Childrens.Add(Gfx.Line(new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursorBottomY), new Point2D(_settings.Dimensions.Width - (int)_largestBoundingBox.Height, (int)cursor.Y), lineStyle));
    }

    protected override void GetCoordinateSystem(int legendHeight)
    {
        // The coordinate area spans the canvas minus the legend height and uses the frame
        // settings.
        this.AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
    }

    internal void DrawFrameCompleteCanvas()
    {
        // The area is reset to the full canvas, with no legend subtracted, before DrawFrame is
        // called.
        this.AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight), _settings.FrameWidth, _settings.DrawFrame);
        DrawFrame();
    }

    protected override void DrawLegend()
    {
        throw new NotSupportedException();
    }

    protected override int GetLegendHeight()
    {
        throw new NotSupportedException();
    }

    protected override void DrawCoordinateSystem()
    {
        throw new NotSupportedException();
    }
}
