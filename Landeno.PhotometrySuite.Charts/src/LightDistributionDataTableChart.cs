/*
 * Draws a light distribution as a table of text cells, with G angles as rows and C angles as
 * columns, showing cd/klm, raw intensity or luminance. The constructor fixes the intensity scaling
 * factor, scales the text styles and picks the angle ranges from symmetry and downward flux
 * fraction. Create then builds the full table from the photometry data, lets the dimensions
 * calculator fill in sizes, and resamples the table to the configured counts and increments. Only
 * after that does it draw the header line, the rows, the header and footer texts and an optional
 * frame. Each of these steps reads fields the one before it set.
 */
using System.Globalization;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;

public class LightDistributionDataTableChart : DataTableChart, ILightDistributionDataTableChart
{
    private readonly IPhotometryData _photometryData;
    internal double[] _cAngles;
    internal double[] _columnHeaders;
    internal IValueTable _completeDataTable;
    internal IValueTable _dataTable;
    internal ILightDistributionDataTableDimensionsCalculator _dimensionsCalculator;
    internal double[] _gAngles;
    internal double[] _rowHeaders;
    internal LightDistributionDataTableSettings _settings;
    internal double _intensityFactor = 1.0;

    public LightDistributionDataTableChart(IPhotometryData data, LightDistributionDataTableSettings settings) : base(data, settings)
    {
        _settings = settings;
        // With absolute photometry and a non-zero OtherFlux, the factor rescales to that flux:
        // OtherFlux 2000 over a summed flux of 1000 gives 2.0. In every other case the data's own
        // factor is used.
        _intensityFactor = data.IsAbsolutePhotometry && !_settings.OtherFlux.Equals(0)
            ? settings.OtherFlux / data.Calculations.IntegratedFluxes.Sum
            : data.Calculations.GetIntensityFactor();
        // The styles are scaled once here, before any text is measured or drawn.
        _settings.ColumnHeader.AutoScale(_settings.ScaleFactor);
        _settings.RowHeader.AutoScale(_settings.ScaleFactor);
        _settings.EvenRows.AutoScale(_settings.ScaleFactor);
        _settings.UnevenRows.AutoScale(_settings.ScaleFactor);
        _settings.HeaderSubHeaderAndFooter.AutoScale(_settings.ScaleFactor);
        _photometryData = data;
        // Both angle selections read _photometryData, so they must run after it is assigned.
        GetCAngles();
        GetGAngles();
        _dimensionsCalculator = new LightDistributionDataTableDimensionsCalculator();
    }

    /// <summary>
    /// Every distribution has a table of its values.
    /// </summary>
    public override bool IsAvailable()
    {
        return true;
    }

    public override void ValidateAndThrow()
    {
    }

    public override bool Create()
    {
        base.Create();
        // The full table must exist before the dimensions calculator and GetInterpolatedDataTable
        // read it.
        GetCompleteDataTable();
        _dimensionsCalculator.CalculateMissingDimensions(_settings, _photometryData, _completeDataTable, _cAngles, _gAngles);
        InitializeCanvas(_settings.Dimensions.Width, _settings.Dimensions.Height);
        GetCoordinateSystem(GetLegendHeight());
        GetInterpolatedDataTable();

        // The frame inset in pixels: FrameWidth 2 at ScaleFactor 1.5 gives 3. Convert.ToInt32
        // rounds halves to the nearest even number.
        int frameWidth = _settings.DrawFrame ? Convert.ToInt32(_settings.FrameWidth * _settings.ScaleFactor) : 0;
        DrawTable(frameWidth);
        DrawHeaderAndFooter(frameWidth);

        if (_settings.DrawFrame)
        {
            DrawFrameCompleteCanvas();
        }
        return true;
    }

    internal void GetCompleteDataTable()
    {
        double[] table;
        if (_settings.LightDistributionRepresentation == LightDistributionRepresentation.O_CandelaPerKiloLumen)
        {
            // cd/klm: each intensity is multiplied by the factor and rounded to one decimal.
            table = _photometryData.Intensities.Select(intensityValue => Math.Round(intensityValue * _intensityFactor, 1)).ToArray();
        }
        else if (_settings.LightDistributionRepresentation == LightDistributionRepresentation.Intensity)
        {
            table = _photometryData.Intensities;
        }
        else
        {
            // For luminance the first light-emitting object's total flux is used. OtherFlux
            // replaces it only when it is non-zero and the photometry is absolute.
            double flux = _photometryData.ReadModel.Leos.First().Photometry.TotalFlux;
            if (!(_settings.OtherFlux.Equals(0) || !_photometryData.IsAbsolutePhotometry))
            {
                flux = _settings.OtherFlux;
            }
            table = CalculateDataTableForLuminanceTable(flux);
        }

        // Rows are indexed by G angle and columns by C angle.
        _completeDataTable = new ValueTable(table, _photometryData.GAngles, _photometryData.CAngles);
    }

    internal double[] CalculateDataTableForLuminanceTable(double flux)
    {
        var list = new List<double>();
        ILightEmittingObject leo = _photometryData.ReadModel.Leos.First();
        foreach (double cAngle in _photometryData.CAngles)
        {
            // One luminance per C and G pair, interpolated in both directions and rounded to one
            // decimal. The outer C loop gives the C-major order that ValueTable receives.
            list.AddRange(_photometryData.GAngles.Select(gAngle => Math.Round(_photometryData.Calculations.GetLuminance(leo, InterpolationType.Both, cAngle, gAngle, flux), 1)));
        }
        return list.ToArray();
    }

    internal void GetCAngles()
    {
        // C_Plane090Degree keeps C up to 180 and C_Plane0And180Degree keeps 90 to 270.
        // C_Plane090And180Degree keeps up to 90, while None adds 360 so the table closes the full
        // circle. Any other value leaves _cAngles as it was.
        switch (_photometryData.Symmetry)
        {
            case LdtSymmetry.C_Plane090Degree:
                _cAngles = _photometryData.CAngles.Where(x => x <= 180).ToArray();
                break;
            case LdtSymmetry.C_Plane0And180Degree:
                _cAngles = _photometryData.CAngles.Where(x => x is >= 90 and <= 270).ToArray();
                break;
            case LdtSymmetry.C_Plane090And180Degree:
                _cAngles = _photometryData.CAngles.Where(x => x <= 90).ToArray();
                break;
            case LdtSymmetry.None:
                var list = _photometryData.CAngles.ToList();
                list.Add(360);
                _cAngles = list.ToArray();
                break;
            case LdtSymmetry.C_Plane0Degree:
                _cAngles = new[] { 0.0 };
                break;
        }
    }

    internal void GetGAngles()
    {
        // Above 0.9 downward only the lower half (G up to 90) is shown, below 0.1 only the upper
        // half (G from 90), and otherwise every G angle: 0.95 keeps G 0 to 90.
        if (_photometryData.DownwardFluxFraction > 0.9)
        {
            _gAngles = _photometryData.GAngles.Where(x => x <= 90).ToArray();
        }
        else if (_photometryData.DownwardFluxFraction < 0.1)
        {
            _gAngles = _photometryData.GAngles.Where(x => x >= 90).ToArray();
        }
        else
        {
            _gAngles = _photometryData.GAngles;
        }
    }

    internal void GetInterpolatedDataTable()
    {
        // The headers are evenly spaced from the first selected angle, not taken from the
        // selection itself.
        _columnHeaders = GetHeaderArray(_settings.CCount, _settings.CIncrement, _cAngles);
        _rowHeaders = GetHeaderArray(_settings.GCount, _settings.GIncrement, _gAngles);

        var list = new List<double>();
        foreach (double cAngle in _columnHeaders)
        {
            foreach (double gAngle in _rowHeaders)
            {
                // Each resampled value is looked up in the full table at its G and C header. The
                // C-outer loop keeps the same layout as the full table.
                list.Add(_completeDataTable.GetValueFromTable(gAngle, cAngle));
            }
        }
        _dataTable = new ValueTable(list.ToArray(), _rowHeaders, _columnHeaders);
    }

    internal void DrawHeaderAndFooter(int frameWidth)
    {
        var cursor = new Point2D(frameWidth, frameWidth);

        // The header and subheader are stacked one HeaderHeight apart from the frame inset.
        Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForHeader, cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeaderAndFooter, height: _settings.HeaderHeight));
        cursor.Y += (float)_settings.HeaderHeight;
        Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForSubHeader, cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeaderAndFooter, height: _settings.HeaderHeight));

        // The footer sits below the header plus GCount + 1 cell rows (the column header line plus
        // the data rows). HeaderHeight 40, GCount 10 and CellHeight 20 give 260.
        cursor.Y = (float)(_settings.HeaderHeight + (_settings.GCount + 1) * _settings.CellHeight);
        Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForFooter, cursor.X, cursor.Y, CanvasWidth, _settings.HeaderSubHeaderAndFooter, height: _settings.FooterHeight));
    }

    internal void DrawTable(int frameWidth)
    {
        // The table starts one HeaderHeight down, at the frame inset on the left.
        var cursor = new Point2D(frameWidth, (float)_settings.HeaderHeight);
        DrawHeaderLine(cursor);
        cursor.X = frameWidth;
        cursor.Y += (float)_settings.CellHeight;
        DrawRows(cursor);
    }

    internal void DrawHeaderLine(Point2D cursor)
    {
        // The origin cell is widened by RemainderWidth, matching the row-header column below it so
        // the columns line up.
        Canvas.Childrens.Add(GfxFactory.Text(_settings.OriginCellContent, cursor.X, cursor.Y, _settings.CellWidth + _settings.RemainderWidth, _settings.RowHeader, height: _settings.CellHeight));
        cursor.X += _settings.CellWidth + _settings.RemainderWidth;

        // A single C plane gets one column labelled 0 instead of the loop.
        if (_photometryData.Symmetry == LdtSymmetry.C_Plane0Degree)
        {
            string text = _settings.ColumnHeader.Prefix + 0 + _settings.ColumnHeader.Suffix;
            Canvas.Childrens.Add(GfxFactory.Text(text, cursor.X, cursor.Y, _settings.CellWidth, _settings.ColumnHeader, height: _settings.CellHeight));
            return;
        }

        for (int i = 0; i < _settings.CCount; i++)
        {
            double value = _dataTable.GetColumnHeaderValueByIndex(i);
            if (_settings.ColumnHeader.Digits.AutomatedDigitsCalculationActivated)
            {
                // Digits is adjusted for each value before formatting and is shared by every
                // column header.
                _settings.ColumnHeader.Digits.CalculateDigits(value);
            }
            // Digits serves as the format string; the invariant culture keeps a dot as the decimal
            // separator.
            string toInsert = string.Format(CultureInfo.InvariantCulture, _settings.ColumnHeader.Digits, value);
            string text = _settings.ColumnHeader.Prefix + toInsert + _settings.ColumnHeader.Suffix;
            Canvas.Childrens.Add(GfxFactory.Text(text, cursor.X, cursor.Y, _settings.CellWidth, _settings.ColumnHeader, height: _settings.CellHeight));
            cursor.X += _settings.CellWidth;
        }
    }

    internal void DrawRows(Point2D cursor)
    {
        var origin = new Point2D(cursor.X, cursor.Y);
        // Working on a copy lets each row change the background without touching
        // _settings.RowHeader.
        var tempStyle = new TextStyle(_settings.RowHeader);
        for (int row = 0; row < _settings.GCount; row++)
        {
            // Rows 0, 2, 4 and so on use EvenRows; the others use UnevenRows.
            TextStyle cellStyle = row % 2 == 0 ? _settings.EvenRows : _settings.UnevenRows;
            cursor.X = origin.X;
            tempStyle.Background = cellStyle.Background;

            double rowHeader = _dataTable.GetRowHeaderValueByIndex(row);
            if (tempStyle.Digits.AutomatedDigitsCalculationActivated)
            {
                tempStyle.Digits.CalculateDigits(rowHeader);
            }
            string text = tempStyle.Prefix + string.Format(CultureInfo.InvariantCulture, tempStyle.Digits, rowHeader) + tempStyle.Suffix;
            Canvas.Childrens.Add(GfxFactory.Text(text, cursor.X, cursor.Y, _settings.CellWidth + _settings.RemainderWidth, tempStyle, height: _settings.CellHeight));
            cursor.X += _settings.CellWidth + _settings.RemainderWidth;

            for (int column = 0; column < _columnHeaders.Length; column++)
            {
                double columnHeader = _columnHeaders[column];
                // The value is looked up by the header angles and rounded to two decimals before
                // formatting.
                double value = Math.Round(_dataTable.GetValueFromTable(rowHeader, columnHeader), 2);

                if (cellStyle.Digits.AutomatedDigitsCalculationActivated)
                {
                    cellStyle.Digits.CalculateDigits(value);
                }
                // The trailing 1 is passed as a second format argument.
                string toInsert = string.Format(CultureInfo.InvariantCulture, cellStyle.Digits, value, 1);
                text = cellStyle.Prefix + toInsert + cellStyle.Suffix;
                Canvas.Childrens.Add(GfxFactory.Text(text, cursor.X, cursor.Y, _settings.CellWidth, cellStyle, height: _settings.CellHeight));

                // A single C plane draws only one value cell per row.
                if (_photometryData.Symmetry == LdtSymmetry.C_Plane0Degree)
                {
                    break;
                }

                cursor.X += _settings.CellWidth;
            }

            cursor.Y += _settings.CellHeight;
        }
    }

    /// <summary>
    /// With count 5, increment 15 and a first angle of 0 this gives 0, 15, 30, 45, 60. A count of 0
    /// gives just the first angle, and an empty array starts from 0.
    /// </summary>
    internal double[] GetHeaderArray(int count, double increment, double[] angles)
    {
        var headers = new List<double>();
        double firstCAngle = angles.FirstOrDefault();
        if (count.Equals(0))
        {
            headers.Add(firstCAngle);
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                headers.Add(i * increment + firstCAngle);
            }
        }

        return headers.ToArray();
    }

    internal void DrawFrameCompleteCanvas()
    {
        // The frame spans the full canvas, unlike GetCoordinateSystem, which subtracts the legend
        // height.
        AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight), _settings.FrameWidth, _settings.DrawFrame);
        DrawFrame();
    }
    /// <summary>
    /// Runs only the canvas and coordinate setup of Create, with InitializeCanvas at its default
    /// size, and builds no tables.
    /// </summary>
    internal void ExecuteInitializationForTesting()
    {
        base.Create();
        InitializeCanvas();
        GetCoordinateSystem(GetLegendHeight());
    }

    protected override void GetCoordinateSystem(int legendHeight)
    {
        AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
    }
    protected override void DrawLegend()
    {
    }
    protected override void DrawCoordinateSystem()
    {
    }
    /// <summary>
    /// The table has no legend, so the coordinate area uses the full canvas height.
    /// </summary>
    protected override int GetLegendHeight()
    {
        return 0;
    }
}
