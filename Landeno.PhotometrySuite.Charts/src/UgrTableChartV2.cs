/*
 * Renders a UGR table as text cells on a canvas: a title, reflectance rows, column headers, one
 * UGR row per room dimension pair, observer-position variation rows, summary rows and a footer.
 * Create runs the steps in a fixed order because each one writes fields the next one reads.
 * CalculateCellDimensions sets the widths, DrawHeader sets _headerHeight for DrawTable, and
 * DrawUgrValues sets _emptyRows, which DrawTable and DrawFooter then use to place the rows below
 * it. UGR values and row and column layout come from the injected IUgrMethod, and fonts, labels
 * and frame flags come from UgrTableSettings.
 */
namespace Landeno.PhotometrySuite.Charts;

#region using
using System;
using System.Globalization;
using Abstractions.Enums;
using Abstractions.GfxBase;
using Abstractions.Interfaces;
using Abstractions.Settings;
using Analytics.Abstractions;
using Core.Enums;
using Core.Interfaces;
using Core.Models;
#endregion

/// <summary>
///     UgrTableChart v2 renderer.
/// </summary>
public class UgrTableChartV2 : DataTableChart, IUgrTableChart
{
	#region fields

	private int _cellHeight;
	private int _cellWidth;
	private int _dataColumnWidth;
	private int _emptyRows;
	private int _firstColumnWidth;
	private int _halfFirstColumnWidth;
	private int _headerHeight;
	private int _reflectionCount;
	private int _reflectionSurfaces;
	private readonly UgrTableSettings _settings;
	private IUgrMethod _ugrCalculation;
	private IUgrTableResults _ugrTableResults;

	#endregion

	#region constructors

	/// <summary>
	///     Constructs a new UgrTableChartV2.
	/// </summary>
	/// <param name="data">The Eulumdat/photometry data object.</param>
	/// <param name="settings">The <see cref="UgrTableSettings" />.</param>
	/// <param name="ugrCalculation">The <see cref="IUgrMethod" />.</param>
	public UgrTableChartV2(IPhotometryData data, UgrTableSettings settings, IUgrMethod ugrCalculation) : base(data, settings)
	{
		_settings = settings;
		_ugrCalculation = ugrCalculation;

		// Each text style is scaled once by ScaleFactor here. The same style objects are later
		// passed to MeasureBoundingBox, MeasureText and GfxFactory.Text, so both measured and
		// drawn sizes follow the scale.
		_settings.TableHeader.AutoScale(_settings.ScaleFactor);
		_settings.ReflectionRowHeader.AutoScale(_settings.ScaleFactor);
		_settings.ReflectionValues.AutoScale(_settings.ScaleFactor);
		_settings.UgrValuesColumnHeader.AutoScale(_settings.ScaleFactor);
		_settings.Default.AutoScale(_settings.ScaleFactor);
		_settings.UgrValuesRowHeader.AutoScale(_settings.ScaleFactor);
		_settings.TableFooter.AutoScale(_settings.ScaleFactor);
		_settings.VariationOfObserverPosition.AutoScale(_settings.ScaleFactor);
		_settings.StandardTableAndCorrectionSummand.AutoScale(_settings.ScaleFactor);
	}

	#endregion

	#region public and overriden methods

	/// <summary>
	///     Checks if the chart is available
	/// </summary>
	/// <returns>True if chart is available</returns>
	public override bool IsAvailable()
	{
		var lorFlux = Data.Calculations.IntegratedFluxes.Sum;

		// Only the first entry of Leos is checked for a zero total flux.
		var lampFluxIsZero = Data.ReadModel.Leos[0].Photometry.TotalFlux.Equals(0);
		// double.Equals treats NaN as equal to NaN, unlike ==, so a NaN flux sum counts as zero
		// here.
		var lorFluxIsZero = lorFlux.Equals(0) || lorFlux.Equals(double.NaN);
		// Only C0_C180 and C90_C270 symmetry pass; every other LdtSymmetry value counts as
		// missing.
		var symmetryIsMissing = Data.Symmetry is not (LdtSymmetry.C0_C180 or LdtSymmetry.C90_C270);
		var isIndirectOnly = Data.Calculations.IntegratedFluxes.LdcType.Equals(LdcType.IndirectOnly);

		// The four checks do not stop at the first failure, so every failing condition sends its
		// own message before the result is returned.
		if (lampFluxIsZero)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LampFluxIsZeroString));
		}

		if (lorFluxIsZero)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
		}

		if (symmetryIsMissing)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.SymmetryIsMissingString));
		}

		if (isIndirectOnly)
		{
			Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString));
		}

		// All four conditions must hold. When Reflections is set, it must also have exactly 15
		// entries; when it is null, that extra condition is skipped.
		return _settings.Reflections is not null ? !lorFluxIsZero && !lampFluxIsZero && !symmetryIsMissing && !isIndirectOnly && _settings.Reflections.Length == 15 : !lorFluxIsZero && !lampFluxIsZero && !symmetryIsMissing && !isIndirectOnly;
	}

	/// <summary>
	///     Validate prerequisites for UGR table rendering, throws exception when missing.
	/// </summary>
	public override void ValidateAndThrow()
	{
		var lorFlux = Data.Calculations.IntegratedFluxes.Sum;

		// Unlike IsAvailable, this sends no messages. It throws at the first failing condition and
		// wraps the specific exception as the inner exception of a
		// UgrTableChartRenderingException.
		if (lorFlux.Equals(0) || lorFlux.Equals(double.NaN))
		{
			var unavailableException = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
			throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, unavailableException);
		}

		if (Data.Symmetry is not (LdtSymmetry.C0_C180 or LdtSymmetry.C90_C270))
		{
			var unavailableException = new SymmetryIsMissingException("Symmetry", ExceptionAndMessageStrings.SymmetryIsMissingString);
			throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, unavailableException);
		}

		if (Data.Calculations.IntegratedFluxes.LdcType.Equals(LdcType.IndirectOnly))
		{
			var unavailableException = new IsIndirectOnlyException("Symmetry", ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString);
			throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, unavailableException);
		}
	}

	/// <summary>
	///     Create the UGR Table chart.
	/// </summary>
	/// <returns>True if generation succeeded</returns>
	public override bool Create()
	{
		base.Create();

		InitializeCanvas();
		// The legend height is always 0 here, so the area of interest covers the whole canvas
		// height.
		GetCoordinateSystem(GetLegendHeight());

		_ugrTableResults = _ugrCalculation.GetUgrTableResults();
		// Dimension 0 of Reflections is the number of reflectance combinations, one per data
		// column in each block. Dimension 1 is the number of surfaces, one per reflectance row.
		_reflectionCount = _ugrCalculation.Reflections.GetLength(0);
		_reflectionSurfaces = _ugrCalculation.Reflections.GetLength(1);

		// This must run after the results and the two reflection counts are set, because the
		// layout is sized from them.
		CalculateCellDimensions();

		// The frame width is scaled and truncated to int. It is 0 when no frame is drawn, so the
		// content then starts at the canvas origin.
		var frameWidth = _settings.DrawFrame ? Convert.ToInt32(_settings.FrameWidth * _settings.ScaleFactor) : 0;

		DrawHeader(frameWidth);
		DrawTable(frameWidth);
		DrawFooter(frameWidth);
		DrawFrame();

		return true;
	}

	internal void CalculateCellDimensions()
	{
		var ugrValueBiggestWidth = new Size2D(0, 0);

		// Every UGR value in every direction is measured as rounded to one decimal. The returned
		// box is fed into the next call, so the cell height and the base width come from these
		// values.
		foreach (var item in _ugrTableResults.UgrValues.Values)
		{
			foreach (var d in item)
			{
				ugrValueBiggestWidth = MeasureBoundingBox(Math.Round(d,1).ToString(CultureInfo.InvariantCulture), ugrValueBiggestWidth, _settings.Default);
			}
		}

		// this is needed because we might have "~5-6" (2 rows) in row header
		// the widest value can be something like 27-28 in 1st column
		// the other widest value can be "~26-27" in 2nd column
		// which are totally different things, we don't take 27-28 * 0.05 as correction
		// else we would get really thick first column
		var correctionSummandBoundingBox = MeasureBoundingBox(_settings.TextForCorrectionSummand, new Size2D(0, 0), _settings.StandardTableAndCorrectionSummand);
		var stdTableBoundingBox = MeasureBoundingBox(_settings.TextForStandardTable, new Size2D(0, 0), _settings.StandardTableAndCorrectionSummand);

		// 5% is added to each label width as padding. For example, a measured width of 80 becomes
		// 84.
		var correctionSummandWidth = correctionSummandBoundingBox.Width + (correctionSummandBoundingBox.Width * 0.05);
		var stdTableWidth = stdTableBoundingBox.Width + (stdTableBoundingBox.Width * 0.05);

		var intWidth = Convert.ToInt32(ugrValueBiggestWidth.Width);
		const int factor = 5;
		// The first column starts at five times the widest UGR value: a 20-pixel value gives 100.
		// It is raised to fit the correction summand or standard table label if either is wider.
		_firstColumnWidth = factor * intWidth;

		if (correctionSummandWidth > _firstColumnWidth)
		{
			_firstColumnWidth = Convert.ToInt32(correctionSummandWidth);
		}

		if (stdTableWidth > _firstColumnWidth)
		{
			_firstColumnWidth = Convert.ToInt32(stdTableWidth);
		}

		// Reflections.Length divided by the surface count is the number of combinations, and
		// doubling it counts the columns of both blocks. For example, 15 entries over 3 surfaces
		// gives 10 columns.
		var itemCount = _ugrCalculation.Reflections.Length * 2 / _reflectionSurfaces;
		var remainingSpace = CanvasWidth - (itemCount * intWidth) - _firstColumnWidth;
		// This works out to about (CanvasWidth - first column) / columns. With CanvasWidth 800, a
		// first column of 100, intWidth 20 and 10 columns: (800 - 200 - 100) / 10 + 20 = 70.
		_cellWidth = (remainingSpace / itemCount) + intWidth;
		// Cell widths are forced even by dropping one pixel, so a 71 becomes 70.
		_cellWidth = _cellWidth % 2 == 0 ? _cellWidth : _cellWidth - 1;
		_cellHeight = Convert.ToInt32(ugrValueBiggestWidth.Height);

		// Pixels left over after integer division are added to the first column, so the row fills
		// the canvas width. With CanvasWidth 805 and the numbers above: 100 + 805 - (100 + 700) =
		// 105, which the next line makes even as 104.
		_firstColumnWidth += CanvasWidth - (_firstColumnWidth + _cellWidth * 2 * _ugrCalculation.Reflections.Length / _reflectionSurfaces);
		_firstColumnWidth = _firstColumnWidth % 2 == 0 ? _firstColumnWidth : _firstColumnWidth - 1;

		// This is the width of one block, Crosswise or Endwise. The second block starts this far
		// to the right of the first.
		_dataColumnWidth = _reflectionCount * _cellWidth;
		// The first column is even, so the two half columns that hold the dimension row headers
		// add up to it exactly.
		_halfFirstColumnWidth = _firstColumnWidth / 2;
	}

	internal void DrawHeader(int frameWidth)
	{
		var cursor = new Point2D(frameWidth, frameWidth);
		var boundingBox = MeasureText(_settings.TextForHeader, _settings.TableHeader.FontName, _settings.TableHeader.FontSize, _settings.TableHeader.FontType, _settings.TableHeader.FontWeight);
		// The header height comes from the measured header text. DrawTable and DrawFooter both use
		// it as the starting offset for everything below the header.
		_headerHeight = Convert.ToInt32(boundingBox.Height);

		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForHeader, cursor.X, cursor.Y, CanvasWidth, _settings.TableHeader, false, null, _headerHeight));
	}

	internal void DrawTable(int frameWidth)
	{
		var offsetY = _headerHeight;
		var cursor = new Point2D(frameWidth, offsetY);
		DrawReflections(cursor);

		// The reflectance block is one cell high per surface.
		offsetY += _reflectionSurfaces * _cellHeight;
		cursor = new Point2D(frameWidth, offsetY);
		DrawColumnHeader(cursor);

		// The column header takes two rows.
		offsetY += 2 * _cellHeight;
		cursor = new Point2D(frameWidth, offsetY);
		DrawUgrValues(cursor);

		// _emptyRows is only valid after DrawUgrValues has run, so this offset depends on the call
		// above.
		var calculatedHeaderHeight = (_ugrCalculation.Dimensions.GetLength(0) + _emptyRows) * _cellHeight;
		offsetY += calculatedHeaderHeight;
		cursor = new Point2D(frameWidth, offsetY);
		DrawObserverPositionVariation(cursor);
	}

	internal void DrawReflections(Point2D cursor)
	{
		var offsetY = cursor.Y;
		// Only indices 0 to 2 have labels; any further surface gets an empty row header.
		for (var i = 0; i < _reflectionSurfaces; i++) // order is Ceiling, Wall, Floor - read from top to bottom
		{
			var text = string.Empty;
			var posX = cursor.X;

			switch (i)
			{
				case 0: text = _settings.TextForCeiling; break;
				case 1: text = _settings.TextForWalls; break;
				case 2: text = _settings.TextForFloor; break;
			}

			Canvas.Childrens.Add(GfxFactory.Text(text, posX, offsetY, _firstColumnWidth, _settings.ReflectionRowHeader, false, null, _cellHeight));

			posX = cursor.X + _firstColumnWidth;
			var repeat = true;
			// The loop runs twice over the reflectance combinations, so the same values appear
			// above both blocks.
			for (var j = 0; j < _reflectionCount; j++)
			{
				// reflection is already between 0;1
				Canvas.Childrens.Add(GfxFactory.Text((_ugrCalculation.Reflections[j, i] * 100).ToString(CultureInfo.InvariantCulture), posX, offsetY, _cellWidth, _settings.ReflectionValues, false, null, _cellHeight));
				posX += _cellWidth;
				// complementary table
				if (j + 1 == _reflectionCount)
				{
					if (repeat)
					{
						// Setting j to -1 lets the loop's j++ restart at 0 for the second pass.
						// The repeat flag stops a third pass.
						j = -1;
						repeat = false;
					}
				}
			}

			offsetY += _cellHeight;
		}
	}

	internal void DrawColumnHeader(Point2D cursor)
	{
		var offsetY = cursor.Y;

		var columnStyle = new TextStyle(_settings.UgrValuesColumnHeader) { DrawCellFrame = DrawCellFrame.LeftBottomRight };

		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForRoomSizeColumn, cursor.X, offsetY, _firstColumnWidth, columnStyle, false, null, _cellHeight));

		offsetY += _cellHeight;
		columnStyle.DrawCellFrame = DrawCellFrame.TopBottomRight;
		// These two half-width cells sit under the room size header, one above each of the two
		// dimension columns in the UGR rows.
		Canvas.Childrens.Add(GfxFactory.Text("Left", cursor.X, offsetY, _halfFirstColumnWidth, columnStyle, false, null, _cellHeight));

		columnStyle.DrawCellFrame = DrawCellFrame.TopLeftBottom;
		Canvas.Childrens.Add(GfxFactory.Text("Top", cursor.X + _halfFirstColumnWidth, offsetY, _halfFirstColumnWidth, columnStyle, false, null, _cellHeight));

		// The data-column headers start right after the first column. offsetY is reset so they
		// line up with the room size header row.
		cursor.X += _firstColumnWidth;
		offsetY = cursor.Y;
		columnStyle.DrawCellFrame = DrawCellFrame.LeftBottom;
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForCrosswiseColumn, cursor.X, offsetY, _dataColumnWidth, columnStyle, false, null, _cellHeight));
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForEndwiseColumn, cursor.X + _dataColumnWidth, offsetY, _dataColumnWidth, columnStyle, false, null, _cellHeight));

		columnStyle.DrawCellFrame = DrawCellFrame.TopLeftBottom;
		// These are blank second-row cells that only draw the frame lines under the two block
		// titles.
		Canvas.Childrens.Add(GfxFactory.Text(string.Empty, cursor.X, offsetY + _cellHeight, _dataColumnWidth, columnStyle, false, null, _cellHeight));
		Canvas.Childrens.Add(GfxFactory.Text(string.Empty, cursor.X + _dataColumnWidth, offsetY + _cellHeight, _dataColumnWidth, columnStyle, false, null, _cellHeight));
	}

	internal void DrawUgrValues(Point2D cursor)
	{
		// The three styles give the first, last and middle cells of a block different frame edges,
		// so each block is framed as a unit.
		var insideStyle = new TextStyle(_settings.Default) { DrawCellFrame = DrawCellFrame.TopLeftNone };
		var endingStyle = new TextStyle(_settings.Default) { DrawCellFrame = DrawCellFrame.LeftBottom };
		var lastAngle = 0;
		// This is reset on every call, so the count reflects only the separator rows added during
		// this drawing.
		_emptyRows = 0;

		for (var i = 0; i < _ugrCalculation.Dimensions.GetLength(0); i++)
		{
			var offsetX = cursor.X;
			var angle = _ugrCalculation.Dimensions[i, 0];

			// A new group starts whenever the first dimension changes. Its value, followed by "H",
			// is drawn only on the first row of that group.
			if (lastAngle != angle)
			{
				// mediated/complementary table 
				if (lastAngle != 0)
				{
					// empty space (left-bottom)
					Canvas.Childrens.Add(GfxFactory.Text(string.Empty, offsetX, cursor.Y, _halfFirstColumnWidth, insideStyle, false, null, _cellHeight));

					var offsetBefore = cursor.X + _firstColumnWidth;
					// empty space (left-top)
					Canvas.Childrens.Add(GfxFactory.Text(string.Empty, offsetBefore, cursor.Y, _cellWidth, insideStyle, false, null, _cellHeight));
					Canvas.Childrens.Add(GfxFactory.Text(string.Empty, offsetBefore + (_reflectionCount * _cellWidth), cursor.Y, _cellWidth, insideStyle, false, null, _cellHeight));
					Canvas.Childrens.Add(GfxFactory.Text(string.Empty, offsetBefore + (2 * _reflectionCount * _cellWidth), cursor.Y, _cellWidth, insideStyle, false, null, _cellHeight));

					cursor.Y += _cellHeight;
					_emptyRows++;
				}

				Canvas.Childrens.Add(GfxFactory.Text(angle.ToString(CultureInfo.InvariantCulture) + "H", offsetX, cursor.Y, _halfFirstColumnWidth, _settings.UgrValuesRowHeader, false, null, _cellHeight));

				lastAngle = angle;
			}

			Canvas.Childrens.Add(GfxFactory.Text(string.Empty, offsetX, cursor.Y, _halfFirstColumnWidth, insideStyle, false, null, _cellHeight));
			offsetX += _halfFirstColumnWidth;

			Canvas.Childrens.Add(GfxFactory.Text(_ugrCalculation.Dimensions[i, 1].ToString(CultureInfo.InvariantCulture) + "H", offsetX, cursor.Y, _halfFirstColumnWidth, _settings.UgrValuesRowHeader, false, null, _cellHeight));

			// main table
			offsetX = cursor.X + _firstColumnWidth;
			// The blocks follow the enum's values (Crosswise, then Endwise) from left to right.
			foreach (ViewDirection direction in Enum.GetValues(typeof(ViewDirection)).Cast<ViewDirection>().Distinct())
			{
				// Both blocks use the same cell width and order, which matches the reflectance
				// labels drawn twice by DrawReflections.
				for (var j = 0; j < _reflectionCount; j++)
				{
					// The values for each direction are stored row by row with _reflectionCount
					// entries per dimension row. For example, row i = 2 with 5 combinations and j
					// = 3 reads index 13.
					var currentValue = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(_ugrTableResults.UgrValues[direction][(i * _reflectionCount) + j], 1));

					if (j == 0)
					{
						Canvas.Childrens.Add(GfxFactory.Text(currentValue, offsetX, cursor.Y, _cellWidth, insideStyle, false, null, _cellHeight));
					}
					else if (j + 1 == _reflectionCount)
					{
						Canvas.Childrens.Add(GfxFactory.Text(currentValue, offsetX, cursor.Y, _cellWidth, endingStyle, false, null, _cellHeight));
					}
					else
					{
						Canvas.Childrens.Add(GfxFactory.Text(currentValue, offsetX, cursor.Y, _cellWidth, _settings.Default, false, null, _cellHeight));
					}

					offsetX += _cellWidth;
				}
			}

			cursor.Y += _cellHeight;
		}
	}

	internal void DrawObserverPositionVariation(Point2D cursor)
	{
		var offsetX = cursor.X;
		var variationBlockStyle = new TextStyle(_settings.VariationOfObserverPosition) { DrawCellFrame = DrawCellFrame.Full };
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForVariationOfPosition, offsetX, cursor.Y, CanvasWidth, variationBlockStyle, false, null, _cellHeight));

		cursor.Y += _cellHeight;
		variationBlockStyle = new TextStyle(_settings.StandardTableAndCorrectionSummand) { DrawCellFrame = DrawCellFrame.Full, TextAlignment = TextAlignment.Center };

		var localResults = _ugrTableResults;
		// For the Upper space-to-height ratio, the variation rows use a freshly fetched result
		// set. The standard table and correction summand rows below still use _ugrTableResults.
		if (_settings.SpaceToHeightRatio == UgrShr.Upper)
		{
			localResults = _ugrCalculation.GetUgrTableResults();
		}

		// Each distance factor gets its own row. The first row's style wins when there is only one
		// factor.
		for (var i = 0; i < _ugrCalculation.DistanceFactor.Length; i++)
		{
			offsetX = cursor.X;
			if (i == 0)
			{
				variationBlockStyle.DrawCellFrame = DrawCellFrame.LeftBottomRight;
			}
			else if (i == _ugrCalculation.DistanceFactor.Length - 1)
			{
				variationBlockStyle.DrawCellFrame = DrawCellFrame.Bottom;
			}
			else
			{
				variationBlockStyle.DrawCellFrame = DrawCellFrame.BottomRight;
			}

			// draws 1st column where "S = x.y" text is, we know _firstColumnWidth because it was calculated on CalculateCellDimensions
			Canvas.Childrens.Add(GfxFactory.Text(string.Format(CultureInfo.InvariantCulture, "S = {0:F1}H", _ugrCalculation.DistanceFactor[i]), offsetX, cursor.Y, _firstColumnWidth, variationBlockStyle, false, null, _cellHeight));

			offsetX += _firstColumnWidth;
			// The width is the same as _dataColumnWidth, so these cells line up with the blocks
			// above them.
			Canvas.Childrens.Add(GfxFactory.Text(localResults.GetCorrectionSummandsForVariationsAsString(ViewDirection.AcrosswiseAxisOfRoom, i), offsetX, cursor.Y, _reflectionCount * _cellWidth, variationBlockStyle, false, null, _cellHeight));

			offsetX += _dataColumnWidth;
			Canvas.Childrens.Add(GfxFactory.Text(localResults.GetCorrectionSummandsForVariationsAsString(ViewDirection.LengthwisAxisOfRoom, i), offsetX, cursor.Y, _reflectionCount * _cellWidth, variationBlockStyle, false, null, _cellHeight));
			cursor.Y += _cellHeight;
		}

		// draws standard table
		offsetX = cursor.X;
		// The style object is shared with the variation rows, so its frame is set again before
		// each summary row.
		variationBlockStyle.DrawCellFrame = DrawCellFrame.LeftBottomRight;
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForStandardTable, offsetX, cursor.Y, _firstColumnWidth, variationBlockStyle, false, null, _cellHeight));

		offsetX += _firstColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetStdTableValueAsString(ViewDirection.AcrosswiseAxisOfRoom), offsetX, cursor.Y, _dataColumnWidth, variationBlockStyle, false, null, _cellHeight));

		offsetX += _dataColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetStdTableValueAsString(ViewDirection.LengthwisAxisOfRoom), offsetX, cursor.Y, _dataColumnWidth, variationBlockStyle, false, null, _cellHeight));

		cursor.Y += _cellHeight;

		offsetX = cursor.X;
		variationBlockStyle.DrawCellFrame = DrawCellFrame.Bottom;
		Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForCorrectionSummand, offsetX, cursor.Y, _firstColumnWidth, variationBlockStyle, false, null, _cellHeight));

		offsetX += _firstColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetCorrectionSummandAsString(ViewDirection.AcrosswiseAxisOfRoom), offsetX, cursor.Y, _dataColumnWidth, variationBlockStyle, false, null, _cellHeight));

		offsetX += _dataColumnWidth;
		Canvas.Childrens.Add(GfxFactory.Text(_ugrTableResults.GetCorrectionSummandAsString(ViewDirection.LengthwisAxisOfRoom), offsetX, cursor.Y, _dataColumnWidth, variationBlockStyle, false, null, _cellHeight));
	}

	internal void DrawFooter(int frameWidth)
	{
		// The footer position is recomputed from the same parts DrawTable adds up. The fixed 6
		// cell heights cover the title row, the distance-factor rows and the two summary rows,
		// which add up to 6 when DistanceFactor has three entries.
		var footerOffsetY = frameWidth + _headerHeight + (_reflectionSurfaces * _cellHeight) + (2 * _cellHeight) + ((_ugrCalculation.Dimensions.GetLength(0) + _emptyRows) * _cellHeight) + (6 * _cellHeight);
		var cursor = new Point2D(frameWidth, footerOffsetY);
		var flux = Math.Round(Data.Calculations.IntegratedFluxes.Below, 0);
		// A nonzero OtherFlux replaces the rounded downward flux shown in the footer.
		if (!_settings.OtherFlux.Equals(0))
		{
			flux = _settings.OtherFlux;
		}

		// Carriage returns are removed before splitting, so both CRLF and LF line breaks give the
		// same lines.
		var textFooter = _settings.TextForFooter.Replace("\r", string.Empty).Split('\n');
		// Footer lines after the first get "0.25" for the Lower ratio and "1" for any other value
		// as their format argument.
		var shr = _settings.SpaceToHeightRatio == UgrShr.Lower ? "0.25" : "1";
		for (var i = 0; i < textFooter.Length; i++)
		{
			if (i == 0)
			{
				// This writes the frame flag straight onto the shared TableFooter settings object.
				// The flag is left set to Bottom after the method returns.
				_settings.TableFooter.DrawCellFrame = DrawCellFrame.LeftBottomRight;
				// Only the first footer line is formatted with the flux in lumens; the later lines
				// get the ratio string instead.
				Canvas.Childrens.Add(GfxFactory.Text(string.Format(CultureInfo.InvariantCulture, textFooter[i], $"{flux.ToString(CultureInfo.InvariantCulture)} lm"), cursor.X, cursor.Y, CanvasWidth, _settings.TableFooter, false, null, _cellHeight));
			}
			else
			{
				_settings.TableFooter.DrawCellFrame = DrawCellFrame.BottomRight;
				Canvas.Childrens.Add(GfxFactory.Text(string.Format(CultureInfo.InvariantCulture, textFooter[i], shr), cursor.X, cursor.Y, CanvasWidth, _settings.TableFooter, false, null, _cellHeight));
			}

			cursor.Y += _cellHeight;
		}

		_settings.TableFooter.DrawCellFrame = DrawCellFrame.Bottom;
		// The last blank cell stretches from the final footer line down to the bottom of the
		// canvas.
		var remainingChartHeight = CanvasHeight - cursor.Y;
		Canvas.Childrens.Add(GfxFactory.Text(string.Empty, cursor.X, cursor.Y, CanvasWidth, _settings.TableFooter, false, null, remainingChartHeight));
	}

	#endregion

	#region unused methods

	/// <summary>
	///     Draw the legend box.
	/// </summary>
	protected override void DrawLegend()
	{
	}

	/// <summary>
	///     Draw the coordinate system for the UGR Table.
	/// </summary>
	protected override void DrawCoordinateSystem()
	{
	}

	/// <summary>
	///     Get the height of the legend (always 0 for UGR table).
	/// </summary>
	/// <returns>Always 0</returns>
	protected override int GetLegendHeight()
	{
		return 0;
	}

	/// <summary>
	///     define the area of the raster where the diagram will be drawn
	/// </summary>
	/// <param name="legendHeight">the height of the legend zone</param>
	protected override void GetCoordinateSystem(int legendHeight)
	{
		// The area of interest is the full canvas width and the canvas height minus the legend
		// height. The unscaled FrameWidth and the DrawFrame flag are passed along.
		AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
	}

	#endregion
}
