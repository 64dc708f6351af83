/*
 * Draws a glare rating table for a luminaire onto the chart canvas, as a title block, a
 * reflectance header, a grid of rating values for two view directions, a block of variation
 * values, and a footer. Create sets the column geometry from the drawable area, fetches the
 * results from the rating method passed to the constructor, then runs the three drawing steps in
 * order, each taking the cursor point the previous step returned. The drawing steps also pass
 * vertical line bounds to each other through two shared fields. IsAvailable and ValidateAndThrow
 * gate rendering on the flux, symmetry and distribution type of the data.
 */
using System;
using System.Globalization;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;
public class UgrTableChart : PhotometryChart, IUgrTableChart
{
	/// <summary>
	/// Text styles are built once in the constructor and reused for every element drawn.
	/// </summary>
	private readonly TextStyle _bigFontStyle;

	private readonly TextStyle _hugeFontStyle;

	private readonly TextStyle _normalCenterFontStyle;

	private readonly TextStyle _normalFontStyle;

	private readonly TextStyle _normalRightFontStyle;

	private readonly UgrTableSettings _settings;

	private readonly TextStyle _smallFontStyle;

	private readonly UgrTableSize _ugrTableSize;

	/// <summary>
	/// Column widths are set in Create from the area width: the first column takes 3 parts and each
	/// of the two data columns takes 5, so the row spans 13 parts.
	/// </summary>
	private int _dataColumnWidth;

	private int _firstColumnWidth;

	/// <summary>
	/// Holds the pixel height of the small font size, and is used as the row pitch throughout.
	/// </summary>
	private int _normalTextHeight;

	private int _partWidth;

	private IUgrMethod _ugrCalculation;

	private IUgrTableResults _ugrTableResults;

	/// <summary>
	/// Top and bottom Y of the current block's vertical dividers, written by one drawing step and
	/// read by the next.
	/// </summary>
	private int _verticalBottomLinePosition;

	private int _verticalTopLinePosition;

	public UgrTableChart(IPhotometryData data, UgrTableSettings settings, IUgrMethod ugrCalculation)
		: base(data, settings)
	{
		_settings = settings;
		_ugrCalculation = ugrCalculation;
		// The other styles copy this one and then override size, weight or alignment, so they keep
		// its font name, color and transparent background.
		_hugeFontStyle = new TextStyle
		{
			FontName = _settings.FontName,
			FontSize = _settings.FontSizeHugeInPt,
			Background = StdTransparent,
			FontColor = _settings.FontColor,
			FontWeight = FontWeight.Bold,
			TextAlignment = TextAlignment.Left,
			BoxOrigin = BoxOrigin.TopCenter
		};
		_bigFontStyle = new TextStyle(_hugeFontStyle);
		_bigFontStyle.FontSize = _settings.FontSizeNormalInPt;
		_bigFontStyle.FontWeight = FontWeight.Bold;
		_normalFontStyle = new TextStyle(_hugeFontStyle);
		_normalFontStyle.FontSize = _settings.FontSizeNormalInPt;
		_normalFontStyle.FontWeight = FontWeight.Normal;
		_smallFontStyle = new TextStyle(_hugeFontStyle);
		_smallFontStyle.FontSize = _settings.FontSizeSmallInPt;
		_smallFontStyle.FontWeight = FontWeight.Normal;
		// These two copy _normalFontStyle, so they must stay after its size and weight are set
		// above.
		_normalCenterFontStyle = new TextStyle(_normalFontStyle);
		_normalCenterFontStyle.BoxOrigin = BoxOrigin.MiddleCenter;
		_normalCenterFontStyle.TextAlignment = TextAlignment.Center;
		_normalRightFontStyle = new TextStyle(_normalFontStyle);
		_normalRightFontStyle.BoxOrigin = BoxOrigin.MiddleRight;
		_normalRightFontStyle.TextAlignment = TextAlignment.Right;
	}

	/// <summary>
	/// Sends a message for each failed check before returning, so the caller gets every problem at
	/// once, not only the first one. An indirect-only distribution is only a warning, yet it still
	/// makes the chart unavailable.
	/// </summary>
	public override bool IsAvailable()
	{
		double sum = Data.Calculations.IntegratedFluxes.Sum;
		bool flag = Data.ReadModel.Leos[0].Photometry.TotalFlux == 0.0;
		// double.Equals treats NaN as equal to NaN, so this comparison does catch a NaN sum, which
		// == would not.
		bool flag2 = sum.Equals(0.0) || sum.Equals(double.NaN);
		bool flag3 = Data.Symmetry != LdtSymmetry.C_Axial && Data.Symmetry != LdtSymmetry.C_Axial_Symm_To_180;
		bool flag4 = Data.Calculations.IntegratedFluxes.LdcType == LdcType.Indirect;
		if (flag)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LampFluxIsZeroString));
		}
		if (flag2)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
		}
		if (flag3)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.SymmetryIsMissingString));
		}
		if (flag4)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString));
		}
		// A reflections array of any length other than 15 makes the chart unavailable. A null
		// array skips this check.
		if (_settings.Reflections != null)
		{
			return !flag2 && !flag && !flag3 && !flag4 && _settings.Reflections.Length == 15;
		}
		return !flag2 && !flag && !flag3 && !flag4;
	}

	/// <summary>
	/// Throws for the first failing check in the order flux, symmetry, indirect type, wrapping the
	/// specific exception as the inner exception. The lamp flux and reflection count checks of
	/// IsAvailable are not repeated here.
	/// </summary>
	public override void ValidateAndThrow()
	{
		double sum = Data.Calculations.IntegratedFluxes.Sum;
		if (sum.Equals(0.0) || sum.Equals(double.NaN))
		{
			LuminaireFluxIsZeroException innerException = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
			throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, innerException);
		}
		if (Data.Symmetry != LdtSymmetry.C_Axial && Data.Symmetry != LdtSymmetry.C_Axial_Symm_To_180)
		{
			SymmetryIsMissingException innerException2 = new SymmetryIsMissingException("Symmetry", ExceptionAndMessageStrings.SymmetryIsMissingString);
			throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, innerException2);
		}
		if (Data.Calculations.IntegratedFluxes.LdcType == LdcType.Indirect)
		{
			IsIndirectOnlyException innerException3 = new IsIndirectOnlyException("Symmetry", ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString);
			throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, innerException3);
		}
	}

	public override bool Create()
	{
		base.Create();
		InitializeCanvas();
		// AoI must be set before the widths below, since they are derived from its width. Example:
		// width 1300 gives part 100, first column 300, data column 500.
		GetCoordinateSystem(GetLegendHeight());
		_partWidth = (int)((double)AoI.Extension.Width / 13.0);
		_firstColumnWidth = 3 * _partWidth;
		_dataColumnWidth = 5 * _partWidth;
		_normalTextHeight = Canvas.PtToPx(_settings.FontSizeSmallInPt);
		// Results are fetched once per Create, and every later drawing step reads this instance.
		_ugrTableResults = _ugrCalculation.GetUgrTableResults();
		// Cursor starts at the canvas origin and is advanced down the page by each drawing step in
		// turn.
		MutablePoint2D p = new MutablePoint2D(0, 0);
		p = DrawTitleAndReflections(p);
		p = DrawUgrValues(p);
		DrawVariations(p);
		DrawFrame();
		return true;
	}

	protected override void DrawLegend()
	{
	}

	protected override void DrawCoordinateSystem()
	{
	}

	protected override int GetLegendHeight()
	{
		return 0;
	}

	/// <summary>
	/// Keeps the full canvas size minus the legend height, which is zero here.
	/// </summary>
	protected override void GetCoordinateSystem(int legendHeight)
	{
		AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
	}

	/// <summary>
	/// The subheader and its rule are drawn only when the subheader text is not blank, so the table
	/// starts higher without it.
	/// </summary>
	private MutablePoint2D DrawTitleAndReflections(MutablePoint2D p)
	{
		IStrokeStyle strokeStyle = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
		p.X += FrameDistance;
		p.Y += 3 * FrameDistance;
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForHeader, p.X, p.Y, AoI.Extension.Width, _hugeFontStyle));
		p.Y += 3 * FrameDistance;
		Canvas.Childrens.Add(GfxFactory.Line(0.0, p.Y, AoI.Extension.Width, p.Y, strokeStyle));
		if (!string.IsNullOrWhiteSpace(_settings.TextForSubHeader))
		{
			p.Y += (int)(1.5 * (double)FrameDistance);
			Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForSubHeader, p.X, p.Y, AoI.Extension.Width, _bigFontStyle));
			p.Y += (int)(1.5 * (double)FrameDistance);
			Canvas.Childrens.Add(GfxFactory.Line(0.0, p.Y, AoI.Extension.Width, p.Y, strokeStyle));
		}
		_verticalTopLinePosition = p.Y;
		// The half text height offset added here is removed again after the three rows, so the
		// bottom bound of the dividers lands on the last row's separator.
		p.Y += (int)((double)_normalTextHeight / 2.0);
		p = DrawReflectionHeader(p, 0, _settings.TextForCeiling);
		p = DrawReflectionHeader(p, 1, _settings.TextForWalls);
		p = DrawReflectionHeader(p, 2, _settings.TextForFloor);
		p.Y -= (int)((double)_normalTextHeight / 2.0);
		_verticalBottomLinePosition = p.Y;
		p.X = _firstColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Line(p.X, _verticalTopLinePosition, p.X, _verticalBottomLinePosition, strokeStyle));
		// Ten lines spaced one part apart from the first column edge split the two data columns
		// into five cells each (3 to 12 parts). The line before the loop lies at the same X as the
		// first of these.
		for (int i = 0; i < 10; i++)
		{
			Canvas.Childrens.Add(GfxFactory.Line(p.X, _verticalTopLinePosition, p.X, _verticalBottomLinePosition, strokeStyle));
			p.X += _partWidth;
		}
		// The next block's dividers start where this block's dividers end.
		_verticalTopLinePosition = _verticalBottomLinePosition;
		return p;
	}

	/// <summary>
	/// Writes one labelled row of reflectances and returns the cursor one row lower, with X back at
	/// the frame distance.
	/// </summary>
	private MutablePoint2D DrawReflectionHeader(MutablePoint2D p, int rowNumber, string rowHeader)
	{
		IStrokeStyle strokeStyle = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
		p.Y += HalfLineSpacing;
		Canvas.Childrens.Add(GfxFactory.Text("ρ " + rowHeader, p.X, p.Y, _firstColumnWidth - FrameDistance, _normalFontStyle));
		p.X = _firstColumnWidth;
		for (int i = 0; i < 5; i++)
		{
			// Each reflectance is shown as a whole percent, e.g. 0.7 prints as "70". The same
			// value is written into both view direction blocks, the second offset by one data
			// column width.
			Canvas.Childrens.Add(GfxFactory.Text($"{_ugrCalculation.Reflections[i, rowNumber] * 100.0:F0}", (double)p.X + (double)_partWidth / 2.0, p.Y, _partWidth, _normalCenterFontStyle));
			Canvas.Childrens.Add(GfxFactory.Text($"{_ugrCalculation.Reflections[i, rowNumber] * 100.0:F0}", (double)p.X + (double)_dataColumnWidth + (double)_partWidth / 2.0, p.Y, _partWidth, _normalCenterFontStyle));
			p.X += _partWidth;
		}
		p.Y += HalfLineSpacing;
		// The separator sits half a text height below the row, between this row and the next.
		Canvas.Childrens.Add(GfxFactory.Line(0.0, p.Y + _normalTextHeight / 2, AoI.Extension.Width, p.Y + _normalTextHeight / 2, strokeStyle));
		p.Y += _normalTextHeight;
		p.X = FrameDistance;
		return p;
	}

	/// <summary>
	/// Column header texts are split on newlines. The first piece goes on the header row and the
	/// second, if present, goes on the row below.
	/// </summary>
	private MutablePoint2D DrawUgrValues(MutablePoint2D p)
	{
		IStrokeStyle strokeStyle = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
		string[] array = _settings.TextForCrosswiseColumn.Split('\n');
		string[] array2 = _settings.TextForEndwiseColumn.Split('\n');
		p.X = 0;
		p.Y += _normalTextHeight;
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForRoomSizeColumn, (double)_firstColumnWidth / 2.0, p.Y, _firstColumnWidth, _normalCenterFontStyle));
		p.X += _firstColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(array[0], (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		p.X += _dataColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(array2[0], (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		p.Y += _normalTextHeight + HalfLineSpacing;
		p.X = 0;
		// The first column is split into two halves of (first column width minus frame distance) /
		// 2, one for each room dimension. Both labels and values are right aligned within them.
		int num = (int)(((double)_firstColumnWidth - (double)FrameDistance) / 2.0);
		Canvas.Childrens.Add(GfxFactory.Text("Left", p.X + num, p.Y, num, _normalRightFontStyle));
		p.X += num;
		Canvas.Childrens.Add(GfxFactory.Text("Top", _firstColumnWidth - FrameDistance, p.Y, num, _normalRightFontStyle));
		p.X = _firstColumnWidth;
		if (array.Length > 1)
		{
			Canvas.Childrens.Add(GfxFactory.Text(array[1], (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		}
		p.X += _dataColumnWidth;
		if (array2.Length > 1)
		{
			Canvas.Childrens.Add(GfxFactory.Text(array2[1], (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		}
		p.Y += _normalTextHeight + HalfLineSpacing;
		Canvas.Childrens.Add(GfxFactory.Line(0.0, p.Y, AoI.Extension.Width, p.Y, strokeStyle));
		p.X = 0;
		p.Y += _normalTextHeight;
		// Each of the five reflectance cells in a data column gets one fifth of its width, e.g.
		// 500 / 5 = 100, equal to one part.
		int num2 = (int)((double)_dataColumnWidth / 5.0);
		for (int i = 0; i < _ugrTableSize.CountOfDimensions; i++)
		{
			Canvas.Childrens.Add(GfxFactory.Text($"{_ugrCalculation.Dimensions[i, 0]}H", p.X + num, p.Y, num, _normalRightFontStyle));
			p.X += num;
			Canvas.Childrens.Add(GfxFactory.Text($"{_ugrCalculation.Dimensions[i, 1]}H", p.X + num, p.Y, num, _normalRightFontStyle));
			p.X = _firstColumnWidth;
			int countOfReflections = _ugrTableSize.CountOfReflections;
			for (int j = 0; j < countOfReflections; j++)
			{
				// Values are stored row by row in one flat list per direction: row i, column j is
				// at i * count + j, e.g. row 2, column 3 with 5 columns is index 13. Invariant
				// culture keeps the decimal point the same on every machine.
				string text = string.Format(CultureInfo.InvariantCulture, "{0:F1}", _ugrTableResults.UgrValues[ViewDirection.Crosswise][i * countOfReflections + j]);
				Canvas.Childrens.Add(GfxFactory.Text(text, (double)p.X + (double)num2 / 2.0, p.Y, num2, _normalCenterFontStyle));
				p.X += num2;
			}
			for (int j = 0; j < countOfReflections; j++)
			{
				string text2 = string.Format(CultureInfo.InvariantCulture, "{0:F1}", _ugrTableResults.UgrValues[ViewDirection.Endwise][i * countOfReflections + j]);
				Canvas.Childrens.Add(GfxFactory.Text(text2, (double)p.X + (double)num2 / 2.0, p.Y, num2, _normalCenterFontStyle));
				p.X += num2;
			}
			p.X = 0;
			// A row whose second dimension equals 12 is followed by a gap of two text heights
			// instead of one plus half line spacing, which separates the rows into groups.
			if (_ugrCalculation.Dimensions[i, 1] == 12)
			{
				p.Y += 2 * _normalTextHeight;
			}
			else
			{
				p.Y += _normalTextHeight + HalfLineSpacing;
			}
		}
		// Removes the trailing half spacing so the closing rule sits directly under the last row.
		p.Y -= HalfLineSpacing;
		_verticalBottomLinePosition = p.Y;
		Canvas.Childrens.Add(GfxFactory.Line(_firstColumnWidth, _verticalTopLinePosition, _firstColumnWidth, _verticalBottomLinePosition, strokeStyle));
		Canvas.Childrens.Add(GfxFactory.Line(_firstColumnWidth + _dataColumnWidth, _verticalTopLinePosition, _firstColumnWidth + _dataColumnWidth, _verticalBottomLinePosition, strokeStyle));
		Canvas.Childrens.Add(GfxFactory.Line(0.0, _verticalBottomLinePosition, AoI.Extension.Width, _verticalBottomLinePosition, strokeStyle));
		return p;
	}

	private void DrawVariations(MutablePoint2D p)
	{
		IStrokeStyle strokeStyle = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
		p.X = FrameDistance;
		p.Y += Canvas.PtToPx(_settings.FontSizeSmallInPt);
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForVariationOfPosition, p.X, p.Y, AoI.Extension.Width, _smallFontStyle));
		p.Y += Canvas.PtToPx(_settings.FontSizeSmallInPt);
		Canvas.Childrens.Add(GfxFactory.Line(0.0, p.Y, AoI.Extension.Width, p.Y, strokeStyle));
		_verticalTopLinePosition = p.Y;
		p.X = 0;
		p.Y += _normalTextHeight;
		// Writes three rows, one per distance factor, each with its variation text for both
		// directions.
		for (int i = 0; i < 3; i++)
		{
			Canvas.Childrens.Add(GfxFactory.Text(string.Format(CultureInfo.InvariantCulture, "S = {0:F1}H", _ugrCalculation.DistanceFactor[i]), (double)p.X + (double)_firstColumnWidth / 2.0, p.Y, _firstColumnWidth, _normalCenterFontStyle));
			p.X += _firstColumnWidth;
			Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetCorrectionSummandsForVariationsAsString(ViewDirection.Crosswise, i), (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
			p.X += _dataColumnWidth;
			Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetCorrectionSummandsForVariationsAsString(ViewDirection.Endwise, i), (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
			p.X = 0;
			p.Y += _normalTextHeight;
		}
		p.Y += (int)((double)HalfLineSpacing * 0.8);
		Canvas.Childrens.Add(GfxFactory.Line(0.0, p.Y, AoI.Extension.Width, p.Y, strokeStyle));
		// Splits the vertical space left above the bottom of the area into thirds, and spaces the
		// standard table row and the correction row by that step minus six half spacings.
		int num = (AoI.RightCorner.Y - _normalTextHeight + HalfLineSpacing - p.Y) / 3;
		p.X = 0;
		p.Y += num - 6 * HalfLineSpacing;
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForStandardTable, (double)p.X + (double)_firstColumnWidth / 2.0, p.Y, _firstColumnWidth, _normalCenterFontStyle));
		p.X += _firstColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetStdTableValueAsString(ViewDirection.Crosswise), (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		p.X += _dataColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetStdTableValueAsString(ViewDirection.Endwise), (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		p.X = 0;
		p.Y += num - 6 * HalfLineSpacing;
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForCorrectionSummand, (double)p.X + (double)_firstColumnWidth / 2.0, p.Y, _firstColumnWidth, _normalCenterFontStyle));
		p.X += _firstColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetCorrectionSummandAsString(ViewDirection.Crosswise), (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		p.X += _dataColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetCorrectionSummandAsString(ViewDirection.Endwise), (double)p.X + (double)_dataColumnWidth / 2.0, p.Y, _dataColumnWidth, _normalCenterFontStyle));
		p.Y += _normalTextHeight + HalfLineSpacing;
		Canvas.Childrens.Add(GfxFactory.Line(0.0, p.Y, AoI.Extension.Width, p.Y, strokeStyle));
		_verticalBottomLinePosition = p.Y;
		Canvas.Childrens.Add(GfxFactory.Line(_firstColumnWidth, _verticalTopLinePosition, _firstColumnWidth, _verticalBottomLinePosition, strokeStyle));
		Canvas.Childrens.Add(GfxFactory.Line(_firstColumnWidth + _dataColumnWidth, _verticalTopLinePosition, _firstColumnWidth + _dataColumnWidth, _verticalBottomLinePosition, strokeStyle));
		Canvas.Childrens.Add(GfxFactory.Line(0.0, _verticalBottomLinePosition, AoI.Extension.Width, _verticalBottomLinePosition, strokeStyle));
		p.X = FrameDistance;
		p.Y += _normalTextHeight;
		// The footer flux is the downward integrated flux rounded to a whole number. A nonzero
		// OtherFlux from settings replaces it, but only for absolute photometry.
		double num2 = Math.Round(Data.Calculations.IntegratedFluxes.Below, 0);
		if (!_settings.OtherFlux.Equals(0.0) && Data.IsAbsolutePhotometry)
		{
			num2 = _settings.OtherFlux;
		}
		string[] array = _settings.TextForFooter.Split('\n');
		foreach (string text in array)
		{
			// Each footer line is used as a composite format string with the flux as argument {0},
			// so a brace that does not form a valid placeholder makes string.Format throw
			// FormatException.
			Canvas.Childrens.Add(GfxFactory.Text(string.Format(text, num2), p.X, p.Y, AoI.Extension.Width, _smallFontStyle));
			p.Y += _normalTextHeight;
		}
	}
}
