/*
 * Checks whether the photometric data can be shown as a UGR table and draws that table into a
 * bitmap. IsAvailable reports every failing condition as a message and returns a flag, while
 * ValidateAndThrow stops at the first failure with a wrapped exception. Create sizes the columns
 * from the area of interest and builds the calculator and its results. It then draws the sections
 * top to bottom: title and reflection rows, the value grid, the variation and footer block, and
 * the frame. A Point2D cursor passes from section to section, and the vertical-line top and bottom
 * fields carry Y positions between sections, so the drawing methods must run in that order, after
 * the widths and the calculator are set.
 */
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Analytics.Public;
using System.Globalization;

using CoreData = Landeno.PhotometrySuite.Core.DataInterface;
using GfxFactory = Landeno.PhotometrySuite.Gfx.Factory;
using GfxInterface = Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    /// Lays the table out in 13 equal horizontal parts: three for the room-size column and five
    /// each for the crosswise and endwise blocks.
    /// </summary>
    internal class UgrTableChart : PhotometryChart, IUgrTableChart
    {
        #region private members

        /// <summary>
        /// Text styles are built once in the constructor from the settings, all starting from the
        /// huge style.
        /// </summary>
        private readonly CoreData.TextStyle _bigFontStyle;
        private readonly CoreData.TextStyle _hugeFontStyle;
        private readonly CoreData.TextStyle _normalCenterFontStyle;
        private readonly CoreData.TextStyle _normalFontStyle;
        private readonly CoreData.TextStyle _normalRightFontStyle;
        private readonly IUgrTableSettings _settings;
        private readonly CoreData.TextStyle _smallFontStyle;
        /// <summary>
        /// Supplies the row count and the per-row column count that DrawUgrValues uses to walk the
        /// flat value lists.
        /// </summary>
        private readonly UgrTableSize _ugrTableSize;
        /// <summary>
        /// Column geometry and row pitch in pixels, set in Create from the area of interest before
        /// any drawing method reads them.
        /// </summary>
        private int _dataColumnWidth;
        private int _firstColumnWidth;
        /// <summary>
        /// Holds the pixel height of the small font size and serves as the row pitch throughout the
        /// table.
        /// </summary>
        private int _normalTextHeight;
        private int _partWidth;
        /// <summary>
        /// The calculator and its results are set in Create, and the drawing methods read them
        /// without further checks.
        /// </summary>
        private IUgrMethod _ugrCalculation;
        private IUgrTableResults? _ugrTableResults;
        /// <summary>
        /// Y positions where the current section's vertical column lines start and end; each
        /// section leaves the top value for the next one.
        /// </summary>
        private int _verticalBottomLinePosition;
        private int _verticalTopLinePosition;

        #endregion private members

        #region constructors

        /// <summary>
        /// Only the text styles are prepared here, because the layout values depend on the canvas
        /// size that exists only once Create runs.
        /// </summary>
        public UgrTableChart(IPhotometryData data, IUgrTableSettings settings) : base(data, settings)
        {
            _settings = settings;
            _hugeFontStyle = new CoreData.TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeHugeInPt,
                Background = StdTransparent,
                FontColor = _settings.FontColor,
                FontWeight = CoreData.FontWeight.Bold,
                TextAlignment = CoreData.TextAlignment.Left,
                BoxOrigin = CoreData.BoxOrigin.Center,
            };

            // The big style starts from the huge style's settings and switches to the normal size
            // while staying bold.
            _bigFontStyle = _hugeFontStyle;
            _bigFontStyle.FontSize = _settings.FontSizeNormalInPt;
            _bigFontStyle.FontWeight = CoreData.FontWeight.Bold;

            // The normal and small styles follow the same pattern and change only size and weight.
            _normalFontStyle = _hugeFontStyle;
            _normalFontStyle.FontSize = _settings.FontSizeNormalInPt;
            _normalFontStyle.FontWeight = CoreData.FontWeight.Normal;

            _smallFontStyle = _hugeFontStyle;
            _smallFontStyle.FontSize = _settings.FontSizeSmallInPt;
            _smallFontStyle.FontWeight = CoreData.FontWeight.Normal;

            // The centered variant anchors text at its top center, so the X passed when drawing is
            // the middle of a cell.
            _normalCenterFontStyle = _normalFontStyle;
            _normalCenterFontStyle.BoxOrigin = CoreData.BoxOrigin.CenterTop;
            _normalCenterFontStyle.TextAlignment = CoreData.TextAlignment.Center;

            // The right variant anchors text at its top right, so the X passed when drawing is the
            // right edge of a cell.
            _normalRightFontStyle = _normalFontStyle;
            _normalRightFontStyle.BoxOrigin = CoreData.BoxOrigin.RightTop;
            _normalRightFontStyle.TextAlignment = CoreData.TextAlignment.Right;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Evaluates every condition before returning, so each problem is reported and not just the
        /// first; only the indirect-only case is sent as an error, the others as warnings.
        /// </summary>
        public override bool IsAvailable()
        {
            var totalLuminaireFlux = Data.Calculations.IntegratedFluxes.Sum;
            // totalLampFlux is a flag that is true when the first entry's total flux is exactly
            // zero.
            var totalLampFlux = Data.ReadModel.Leos[0].Photometry.TotalFlux.Equals(0.0);
            // double.Equals treats NaN as equal to NaN, so a NaN flux counts the same as a zero
            // flux.
            var luminaireFluxIsZero = totalLuminaireFlux.Equals(0.0) || totalLuminaireFlux.Equals(double.NaN);
            // Only None and Symmetrical2 pass; any other symmetry value sets symmetryIsMissing.
            var symmetryIsMissing = Data.Symmetry != LdtSymmetry.None && Data.Symmetry != LdtSymmetry.Symmetrical2;
            var isIndirectOnly = Data.Calculations.IntegratedFluxes.LdcType == LdcType.IndirectOnly;

            if (totalLampFlux) Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LampFluxIsZeroString));
            if (luminaireFluxIsZero) Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            if (symmetryIsMissing) Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.SymmetryIsMissingString));
            if (isIndirectOnly) Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString));
            // With custom reflections the array must hold exactly 15 entries, the same count as
            // the 5 × 3 reflection grid drawn in the header.
            if (_settings.Reflections != null) return !luminaireFluxIsZero && !totalLampFlux && !symmetryIsMissing && !isIndirectOnly && _settings.Reflections.Length == 15;

            return !luminaireFluxIsZero && !totalLampFlux && !symmetryIsMissing && !isIndirectOnly;
        }

        /// <summary>
        /// Checks luminaire flux, symmetry and indirect-only in that order and throws for the first
        /// that fails, with the specific exception as the inner exception; lamp flux and the
        /// reflection count are checked only by IsAvailable.
        /// </summary>
        public override void ValidateAndThrow()
        {
            var totalLuminaireFlux = Data.Calculations.IntegratedFluxes.Sum;

            if (totalLuminaireFlux.Equals(0.0) || totalLuminaireFlux.Equals(double.NaN))
            {
                // Luminaire flux is zero
                var exception = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
                throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, exception);
            }

            if (Data.Symmetry != LdtSymmetry.None && Data.Symmetry != LdtSymmetry.Symmetrical2)
            {
                // symmetry is not defined
                var exception = new SymmetryIsMissingException("Symmetry", ExceptionAndMessageStrings.SymmetryIsMissingString);
                throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, exception);
            }

            if (Data.Calculations.IntegratedFluxes.LdcType == LdcType.IndirectOnly)
            {
                // the Luminaire is an uplighter
                var exception = new IsIndirectOnlyException("Symmetry", ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString);
                throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, exception);
            }
        }


        /// <summary>
        /// Call order matters here: the area of interest must exist before the widths are computed,
        /// and the calculator and results must exist before any drawing method reads them.
        /// </summary>
        public override IBitmapWrapper Create(GfxFactory.GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);
            InitializeCanvas();

            GetCoordinateSystem(GetLegendHeight());

            // The width is split into 13 parts. Example: a width of 650 gives part 50, first
            // column 150 and blocks of 250 each; a width of 655 truncates to the same part and
            // leaves 5 px to the right of the table.
            _partWidth = (int)(AoI.Extension.Width/13);
            _firstColumnWidth = 3 * _partWidth;
            _dataColumnWidth  = 5 * _partWidth;
            // The row pitch comes from the small font size converted to pixels.
            _normalTextHeight = Canvas.PtToPx(_settings.FontSizeSmallInPt);

            // Custom reflections go to the calculator only when they are set; otherwise the header
            // shows whatever reflection grid the calculator exposes.
            _ugrCalculation = _settings.Reflections != null
                ? Analytics.Module.CreateUgrCalculator(Data, _settings.SpaceToHeightRatio, 0, _settings.Reflections, 2.0)
                : Analytics.Module.CreateUgrCalculator(Data, _settings.SpaceToHeightRatio, 0, 2.0);
            _ugrTableResults = _ugrCalculation.GetUgrTableResults();

            // One cursor flows through the sections, and each section returns the position where
            // the next one starts.
            var delta = new Point2D(0, 0);
            delta = DrawTitleAndReflections(delta);
            delta = DrawUgrValues(delta);
            DrawVariations(delta);
            // The frame is added last, after all table content.
            DrawFrame();

            return new GfxInterface.Base.BitmapWrapper(Canvas.Transform());
        }

        protected override void DrawLegend()
        {
            // not used for UgrTables
        }

        protected override void DrawCoordinateSystem()
        {
            // not used for UgrTables
        }

        /// <summary>
        /// Returning zero means the area of interest takes the full canvas height, since this chart
        /// draws no legend or axes.
        /// </summary>
        protected override int GetLegendHeight()
        {
            return 0;
        }

        /// <summary>
        /// The area of interest covers the canvas minus the legend height, using the configured
        /// frame width and frame flag.
        /// </summary>
        protected override void GetCoordinateSystem(int legendHeight)
        {
            AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
        }

        /// <summary>
        /// Draws the header, the optional sub header and the three reflection rows, then the column
        /// lines spanning those rows.
        /// </summary>
        private Point2D DrawTitleAndReflections(Point2D delta)
        {
            var coordSysStrokeStyle = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);

            // insert blank space between frame and table
            delta.X += FrameDistance;
            // The header and its separator each sit 3 FrameDistance lower than the previous
            // element.
            delta.Y += 3 * FrameDistance;

            // draw header
            Canvas.Childrens.Add(Gfx.Text(_settings.TextForHeader,
                                          delta.X, delta.Y,
                                          AoI.Extension.Width,
                                          _hugeFontStyle));

            // draw separator
            delta.Y += 3 * FrameDistance;
            Canvas.Childrens.Add(Gfx.Line(0,
                                          delta.Y,
                                          AoI.Extension.Width,
                                          delta.Y,
                                          coordSysStrokeStyle));

            // draw sub header
            if (!string.IsNullOrWhiteSpace(_settings.TextForSubHeader))
            {
                // draw text
                delta.Y += (int)(1.5 * FrameDistance);
                Canvas.Childrens.Add(Gfx.Text(_settings.TextForSubHeader,
                                              delta.X, delta.Y,
                                              AoI.Extension.Width,
                                              _bigFontStyle));

                // draw separator
                delta.Y += (int)(1.5 * FrameDistance);
                Canvas.Childrens.Add(Gfx.Line(0,
                                              delta.Y,
                                              AoI.Extension.Width,
                                              delta.Y,
                                              coordSysStrokeStyle));
            }

            // draw reflections
            _verticalTopLinePosition = delta.Y;
            // Half a text height is added before the rows and taken back after them, so the column
            // lines end exactly on the last row's separator line.
            delta.Y += (int)(_normalTextHeight / 2.0);
            // Row indices 0, 1 and 2 pick ceiling, walls and floor in the second dimension of the
            // reflection grid.
            delta = DrawReflectionHeader(delta, 0, _settings.TextForCeiling);
            delta = DrawReflectionHeader(delta, 1, _settings.TextForWalls);
            delta = DrawReflectionHeader(delta, 2, _settings.TextForFloor);
            delta.Y -= (int)(_normalTextHeight / 2.0);
            _verticalBottomLinePosition = delta.Y;

            // draw vertical lines
            delta.X = _firstColumnWidth;
            // The lines start at the first column edge, and the loop places them at
            // _firstColumnWidth + k × _partWidth for k from 0 to 9, e.g. 150, 200, … 600 for part
            // 50, one boundary per reflection column across both blocks.
            Canvas.Childrens.Add(Gfx.Line(delta.X,
                                          _verticalTopLinePosition,
                                          delta.X,
                                          _verticalBottomLinePosition,
                                          coordSysStrokeStyle));
            for (var counter = 0; counter < 10; counter++)
            {
                Canvas.Childrens.Add(Gfx.Line(delta.X,
                                              _verticalTopLinePosition,
                                              delta.X,
                                              _verticalBottomLinePosition,
                                              coordSysStrokeStyle));
                delta.X += _partWidth;
            }

            // The bottom of this block becomes the top of the column lines drawn by DrawUgrValues.
            _verticalTopLinePosition = _verticalBottomLinePosition;
            return delta;
        }

        /// <summary>
        /// Draws one reflection row: the label in the first column, then the five percentages
        /// twice, once in the crosswise block and once shifted by a block width into the endwise
        /// block. Returns the cursor one row lower, with X back at FrameDistance for the next
        /// label.
        /// </summary>
        private Point2D DrawReflectionHeader(Point2D delta, int rowNumber, string rowHeader)
        {
            var coordSysStrokeStyle = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);

            // Adds half a spacing above the row's text; a matching half spacing is added below it.
            delta.Y += HalfLineSpacing;
            Canvas.Childrens.Add(Gfx.Text("ρ " + rowHeader,
                                          delta.X, delta.Y,
                                          _firstColumnWidth - FrameDistance,
                                          _normalFontStyle));
            delta.X = _firstColumnWidth;

            for (var counter = 0; counter < 5; counter++)
            {
                // Reflection factors are shown as whole percentages, so 0.7 becomes 70; X is the
                // middle of the part because the style is centered.
                Canvas.Childrens.Add(Gfx.Text($"{_ugrCalculation.Reflections[counter,rowNumber] * 100:F0}",
                                              delta.X + _partWidth/2.0, delta.Y,
                                              _partWidth,
                                              _normalCenterFontStyle));
                Canvas.Childrens.Add(Gfx.Text($"{_ugrCalculation.Reflections[counter,rowNumber] * 100:F0}",
                                              delta.X + _dataColumnWidth + _partWidth/2.0, delta.Y,
                                              _partWidth,
                                              _normalCenterFontStyle));
                delta.X += _partWidth;
            }

            delta.Y += HalfLineSpacing;
            // The row separator sits half a text height below the row's Y.
            Canvas.Childrens.Add(Gfx.Line(0,
                                          delta.Y + _normalTextHeight / 2,
                                          AoI.Extension.Width,
                                          delta.Y + _normalTextHeight / 2,
                                          coordSysStrokeStyle));

            delta.Y += _normalTextHeight;
            delta.X = FrameDistance;
            return delta;
        }

        private Point2D DrawUgrValues(Point2D delta)
        {
            var coordSysStrokeStyle = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            // Column headings may hold two lines separated by '\n'. Split always yields at least
            // one element, so the first line is always drawn and the second only when present; any
            // further lines are ignored.
            var splitCrosswise = _settings.TextForCrosswiseColumn.Split(new[] {'\n'});
            var splitEndwise = _settings.TextForEndwiseColumn.Split(new[] {'\n'});
            delta.X = 0;
            delta.Y += _normalTextHeight;

            // draw room size and first line of header
            Canvas.Childrens.Add(Gfx.Text(_settings.TextForRoomSizeColumn,
                                          _firstColumnWidth/2.0, delta.Y,
                                          _firstColumnWidth,
                                          _normalCenterFontStyle));
            // Block headings are centered on their blocks, with X set to the block start plus half
            // the block width.
            delta.X += _firstColumnWidth;
            Canvas.Childrens.Add(Gfx.Text(splitCrosswise[0],
                                          delta.X + _dataColumnWidth/2.0, delta.Y,
                                          _dataColumnWidth,
                                          _normalCenterFontStyle));
            delta.X += _dataColumnWidth;
            Canvas.Childrens.Add(Gfx.Text(splitEndwise[0],
                                          delta.X + _dataColumnWidth/2.0, delta.Y,
                                          _dataColumnWidth,
                                          _normalCenterFontStyle));

            delta.Y += _normalTextHeight + HalfLineSpacing;
            delta.X = 0;

            // draw second line of header
            var helper = (int)((_firstColumnWidth - FrameDistance)/ 2.0);
            Canvas.Childrens.Add(Gfx.Text("X",
                                          delta.X + helper, delta.Y,
                                          helper,
                                          _normalRightFontStyle));
            delta.X += helper;
            Canvas.Childrens.Add(Gfx.Text("Y",
                                          _firstColumnWidth - FrameDistance, delta.Y,
                                          helper,
                                          _normalRightFontStyle));
            delta.X = _firstColumnWidth;
            if (splitCrosswise.Length > 1)
                Canvas.Childrens.Add(Gfx.Text(splitCrosswise[1],
                                              delta.X + _dataColumnWidth/2.0, delta.Y,
                                              _dataColumnWidth,
                                              _normalCenterFontStyle));
            delta.X += _dataColumnWidth;
            if (splitEndwise.Length > 1)
                Canvas.Childrens.Add(Gfx.Text(splitEndwise[1],
                                              delta.X + _dataColumnWidth/2.0, delta.Y,
                                              _dataColumnWidth,
                                              _normalCenterFontStyle));

            delta.Y += _normalTextHeight + HalfLineSpacing;
            // This line closes the heading rows, and the values start one text height below it.
            Canvas.Childrens.Add(Gfx.Line(0,
                                          delta.Y,
                                          AoI.Extension.Width,
                                          delta.Y,
                                          coordSysStrokeStyle));
            delta.X = 0;

            // draw ugr values
            delta.Y += _normalTextHeight;
            // Recomputes the part from the block width; since the block is 5 parts wide, this
            // equals _partWidth.
            var partWidth = (int)(_dataColumnWidth / 5.0);
            // Each row shows the X and Y room dimensions with an H suffix, right-aligned at the
            // same edges as the X and Y headings.
            for (var rowNumber = 0; rowNumber < _ugrTableSize.CountOfDimensions; rowNumber++)
            {
                Canvas.Childrens.Add(Gfx.Text($"{_ugrCalculation.Dimensions[rowNumber,0]}H",
                                              delta.X + helper, delta.Y, helper,
                                              _normalRightFontStyle));
                delta.X += helper;
                Canvas.Childrens.Add(Gfx.Text($"{_ugrCalculation.Dimensions[rowNumber,1]}H",
                                              delta.X + helper, delta.Y, helper,
                                              _normalRightFontStyle));
                delta.X = _firstColumnWidth;

                // Values are stored row-major per view direction at index rowNumber ×
                // countOfColumns + counter; with 5 columns, row 2 column 3 reads index 13.
                var countOfColumns = _ugrTableSize.CountOfReflections;
                for (var counter = 0; counter < countOfColumns; counter++)
                {
                    // Invariant culture keeps a decimal point whatever the current culture is,
                    // e.g. 18.4.
                    var value = string.Format(CultureInfo.InvariantCulture, "{0:F1}",
                                              _ugrTableResults!.UgrValues[ViewDirection.Crosswise][rowNumber * countOfColumns + counter]);
                    Canvas.Childrens.Add(Gfx.Text(value,
                                                  delta.X + partWidth/2.0, delta.Y,
                                                  partWidth,
                                                  _normalCenterFontStyle));
                    delta.X += partWidth;
                }
                // The endwise loop continues from where the crosswise loop stopped, which is the
                // start of the second block when countOfColumns × partWidth equals the block
                // width.
                for (var counter = 0; counter < countOfColumns; counter++)
                {
                    var value = string.Format(CultureInfo.InvariantCulture, "{0:F1}",
                                              _ugrTableResults!.UgrValues[ViewDirection.Endwise][rowNumber * countOfColumns + counter]);
                    Canvas.Childrens.Add(Gfx.Text(value,
                                                  delta.X + partWidth/2.0, delta.Y,
                                                  partWidth,
                                                  _normalCenterFontStyle));
                    delta.X += partWidth;
                }
                delta.X = 0;

                // A row whose Y dimension is 12 gets a full extra text height instead of half a
                // spacing, which leaves a visible gap after it.
                if (_ugrCalculation.Dimensions[rowNumber, 1] == 12)
                    delta.Y += 2 * _normalTextHeight;
                else
                    delta.Y += _normalTextHeight + HalfLineSpacing;
            }

            // Removes the last half spacing so the closing line sits just below the final row; the
            // column lines run from the end of the reflection lines down to here.
            delta.Y -= HalfLineSpacing;
            _verticalBottomLinePosition = delta.Y;
            Canvas.Childrens.Add(Gfx.Line(_firstColumnWidth,
                                          _verticalTopLinePosition,
                                          _firstColumnWidth,
                                          _verticalBottomLinePosition,
                                          coordSysStrokeStyle));
            // The second column line marks the border between the crosswise and endwise blocks.
            Canvas.Childrens.Add(Gfx.Line(_firstColumnWidth + _dataColumnWidth,
                                          _verticalTopLinePosition,
                                          _firstColumnWidth + _dataColumnWidth,
                                          _verticalBottomLinePosition,
                                          coordSysStrokeStyle));
            Canvas.Childrens.Add(Gfx.Line(0,
                                          _verticalBottomLinePosition,
                                          AoI.Extension.Width,
                                          _verticalBottomLinePosition,
                                          coordSysStrokeStyle));

            return delta;
        }

        /// <summary>
        /// Draws the position-variation block, the standard table and correction summand rows, the
        /// column lines for this block, and the footer.
        /// </summary>
        private void DrawVariations(Point2D delta)
        {
            var coordSysStrokeStyle = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            delta.X = FrameDistance;
            // Uses the small font's pixel height directly, which is the same value as
            // _normalTextHeight.
            delta.Y += Canvas.PtToPx(_settings.FontSizeSmallInPt);
            Canvas.Childrens.Add(Gfx.Text(_settings.TextForVariationOfPosition,
                                          delta.X, delta.Y,
                                          AoI.Extension.Width,
                                          _smallFontStyle));
            delta.Y += Canvas.PtToPx(_settings.FontSizeSmallInPt);
            Canvas.Childrens.Add(Gfx.Line(0,
                                          delta.Y,
                                          AoI.Extension.Width,
                                          delta.Y,
                                          coordSysStrokeStyle));
            // The line under the heading marks the top of this block's column lines.
            _verticalTopLinePosition = delta.Y;
            delta.X = 0;
            delta.Y += _normalTextHeight;

            // Draws three spacing rows, each labelled with the calculator's distance factor (1.0
            // gives "S = 1.0H") and followed by the results' preformatted correction strings for
            // each direction.
            for (var distanceFactor = 0; distanceFactor < 3; distanceFactor++)
            {
                Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "S = {0:F1}H", _ugrCalculation.DistanceFactor[distanceFactor]),
                                              delta.X + _firstColumnWidth / 2.0, delta.Y,
                                              _firstColumnWidth,
                                              _normalCenterFontStyle));
                delta.X += _firstColumnWidth;
                Canvas.Childrens.Add(Gfx.Text(_ugrTableResults!.GetCorrectionSummandsForVariationsAsString(ViewDirection.Crosswise, distanceFactor),
                                              delta.X + _dataColumnWidth / 2.0, delta.Y,
                                              _dataColumnWidth,
                                              _normalCenterFontStyle));
                delta.X += _dataColumnWidth;
                Canvas.Childrens.Add(Gfx.Text(_ugrTableResults!.GetCorrectionSummandsForVariationsAsString(ViewDirection.Endwise, distanceFactor),
                                              delta.X + _dataColumnWidth / 2.0, delta.Y,
                                              _dataColumnWidth,
                                              _normalCenterFontStyle));
                delta.X = 0;
                delta.Y += _normalTextHeight;
            }

            // The line closing the variation rows sits 0.8 of a half spacing below the last row.
            delta.Y += (int)(HalfLineSpacing * 0.8);
            Canvas.Childrens.Add(Gfx.Line(0,
                                          delta.Y,
                                          AoI.Extension.Width,
                                          delta.Y,
                                          coordSysStrokeStyle));

            // The height left down to the area's corner, minus one row plus half a spacing, is
            // split into thirds, and the next two rows each move down by space − 6 ×
            // HalfLineSpacing. Example: corner 900, text 20, half spacing 5 and cursor 600 give
            // space 95 and steps of 65.
            var space = (AoI.RightCorner.Y - _normalTextHeight + HalfLineSpacing - delta.Y)/3;
            delta.X = 0;
            delta.Y += space - 6 * HalfLineSpacing;

            Canvas.Childrens.Add(Gfx.Text(_settings.TextForStandardTable,
                                          delta.X + _firstColumnWidth / 2.0, delta.Y,
                                          _firstColumnWidth,
                                          _normalCenterFontStyle));
            delta.X += _firstColumnWidth;
            Canvas.Childrens.Add(Gfx.Text(_ugrTableResults!.GetStdTableValueAsString(ViewDirection.Crosswise),
                                          delta.X + _dataColumnWidth / 2.0, delta.Y,
                                          _dataColumnWidth,
                                          _normalCenterFontStyle));
            delta.X += _dataColumnWidth;
            Canvas.Childrens.Add(Gfx.Text(_ugrTableResults!.GetStdTableValueAsString(ViewDirection.Endwise),
                                          delta.X + _dataColumnWidth / 2.0, delta.Y,
                                          _dataColumnWidth,
                                          _normalCenterFontStyle));

            delta.X = 0;
            delta.Y += space - 6 * HalfLineSpacing;
            Canvas.Childrens.Add(Gfx.Text(_settings.TextForCorrectionSummand,
                                          delta.X + _firstColumnWidth / 2.0, delta.Y,
                                          _firstColumnWidth,
                                          _normalCenterFontStyle));
            delta.X += _firstColumnWidth;
            Canvas.Childrens.Add(Gfx.Text(_ugrTableResults!.GetCorrectionSummandAsString(ViewDirection.Crosswise),
                                          delta.X + _dataColumnWidth / 2.0, delta.Y,
                                          _dataColumnWidth,
                                          _normalCenterFontStyle));
            delta.X += _dataColumnWidth;
            Canvas.Childrens.Add(Gfx.Text(_ugrTableResults!.GetCorrectionSummandAsString(ViewDirection.Endwise),
                                          delta.X + _dataColumnWidth / 2.0, delta.Y,
                                          _dataColumnWidth,
                                          _normalCenterFontStyle));

            // The line below the correction summand row closes the block; the vertical lines run
            // from the top set after the heading down to it.
            delta.Y += _normalTextHeight + HalfLineSpacing;
            Canvas.Childrens.Add(Gfx.Line(0,
                                          delta.Y,
                                          AoI.Extension.Width,
                                          delta.Y,
                                          coordSysStrokeStyle));

            _verticalBottomLinePosition = delta.Y;
            Canvas.Childrens.Add(Gfx.Line(_firstColumnWidth,
                                          _verticalTopLinePosition,
                                          _firstColumnWidth,
                                          _verticalBottomLinePosition,
                                          coordSysStrokeStyle));
            Canvas.Childrens.Add(Gfx.Line(_firstColumnWidth + _dataColumnWidth,
                                          _verticalTopLinePosition,
                                          _firstColumnWidth + _dataColumnWidth,
                                          _verticalBottomLinePosition,
                                          coordSysStrokeStyle));
            Canvas.Childrens.Add(Gfx.Line(0,
                                          _verticalBottomLinePosition,
                                          AoI.Extension.Width,
                                          _verticalBottomLinePosition,
                                          coordSysStrokeStyle));

            // The footer starts one row below the block, indented by FrameDistance. The flux
            // passed as {0} is the Below flux rounded to whole units, replaced by OtherFlux when
            // that value is non-zero and the data is absolute photometry.
            delta.X = FrameDistance;
            delta.Y += _normalTextHeight;

            // calculate the luminous flux for the calculation
            var calculationFlux = System.Math.Round(Data.Calculations.IntegratedFluxes.Below, 0);

            // use the configured flux for absolute photometry
            if (!_settings.OtherFlux.Equals(0.0) && Data.IsAbsolutePhotometry)
                calculationFlux = _settings.OtherFlux;
            // draw footer
            var footerText = _settings.TextForFooter.Split(new[] {'\n'});
            // Each footer line is a composite format string that receives the flux as {0},
            // formatted with the current culture, so a literal brace must be doubled or
            // string.Format throws.
            foreach (var footerLine in footerText)
            {
                Canvas.Childrens.Add(Gfx.Text(string.Format(footerLine, calculationFlux),
                                              delta.X, delta.Y,
                                              AoI.Extension.Width,
                                              _smallFontStyle));
                delta.Y += _normalTextHeight;
            }
        }
        #endregion methods
    }
}
