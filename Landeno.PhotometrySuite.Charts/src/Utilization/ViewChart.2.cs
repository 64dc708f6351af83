/*
 * Renders a schematic top, side or front view of a room with its luminaire arrangement and
 * optional sensor field, and returns it as a bitmap. The constructor derives one scale (pixels per
 * metre) from the canvas size, the largest room dimension and the space reserved for dimension
 * lines. Create then builds the pens, sets the area of interest and the top margin, and hands off
 * to one view routine. Each view routine appends the room rectangle, the products placed relative
 * to the room's top-left pixel, the workplane, dimension chains and axis texts to
 * Canvas.Childrens. Lengths go through ToPx with the shared scale, and ConvertDistanceValue gives
 * labels in feet unless the unit system is Lux.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Analytics.Public.Sensors;
using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Module;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Constants;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using Point2D = Landeno.PhotometrySuite.Gfx.Interface.Point2D;
using Size2D = Landeno.PhotometrySuite.Gfx.Interface.Size2D;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts.Utilization
{
    /// <summary>
    /// Uses the utilization chart base for canvas, Gfx factory, Room and Data. Layout values are
    /// fixed in the constructor, while the pens and the top margin are rebuilt on each Create call.
    /// </summary>
    internal class ViewChart : UtilizationChart , IViewChart
    {
        /// <summary>
        /// Luminaire arrangement from the grid result. Its positions are read as rows of
        /// LuminaireCountInLength entries, so index i * LuminaireCountInLength is the first
        /// luminaire of row i.
        /// </summary>
        private readonly IFieldArrangement _arrangement;

        /// <summary>
        /// May be null; every view skips sensors in that case.
        /// </summary>
        private readonly ISensorFieldArrangement _sensorFieldArrangement;

        /// <summary>
        /// Pixel height of an "X" in the huge font. Create adds it to the top margin, and the
        /// vertical axis text is lifted by half of it.
        /// </summary>
        private readonly int _axisDescriptionHeight;

        private readonly CommonUnits _commonUnits;

        private readonly bool _drawBorderForLabels;

        private readonly bool _drawBoundaries;

        private readonly int _frameDistanceInPx;

        private readonly TextStyle _indexTextStyle;

        private readonly bool _isDirectAndIndirect;

        private readonly TextStyle _labelTextStyle;

        /// <summary>
        /// Mounting height (Z) of the first luminaire position. Side and front views place every
        /// product at this height.
        /// </summary>
        private readonly double _lph;

        /// <summary>
        /// Luminaire height clamped to at least 0.001 in the constructor.
        /// </summary>
        private readonly double _lumHeight;

        private readonly double _lumLength;

        private readonly double _lumWidth;

        /// <summary>
        /// Pixels per metre, computed once in the constructor by GetScaleFactor and used by every
        /// ToPx call.
        /// </summary>
        private readonly double _scale;

        private readonly IViewSettings _settings;

        private readonly TextStyle _xTextStyle;

        /// <summary>
        /// The pens and brushes below are null until Create runs, and every draw routine reads
        /// them.
        /// </summary>
        private IStrokeAndFillStyle _arrangementBoundaryPen;

        private IStrokeStyle _boundaryPen;

        private IStrokeAndFillStyle _contourBrush;

        private IStrokeStyle _dimensionsPen;

        private IStrokeAndFillStyle _lphBrush;

        private IStrokeAndFillStyle _luminaireBrush;

        /// <summary>
        /// Recomputed on each Create before drawing. GetOffsetInPx and GetRoomOriginInPx read it
        /// when top alignment is used.
        /// </summary>
        private int _topDistanceInPx;

        private IStrokeAndFillStyle _workplaneBrush;

        /// <summary>
        /// Needs at least one luminaire position and a non-empty GAngles list, because index 0,
        /// First and Last are read unconditionally.
        /// </summary>
        public ViewChart(IRoom room, IUtilizationGridResult gridResult, IPhotometryData photometry, IViewSettings settings) : base(room, gridResult, photometry, settings)
        {
            this._settings = settings;
            // Writes into the caller's settings object, so the gray coordinate-system colour also
            // stays set on that instance after this chart is built.
            this._settings.CoordSysColor = DialColors.Gray;
            this._arrangement = gridResult.Arrangement;
            this._sensorFieldArrangement = gridResult.SensorFieldArrangement;
            this._lumWidth = this._arrangement.LuminaireWidth;
            this._lumLength = this._arrangement.LuminaireLength;
            // Mounting height of the first luminaire only; the other positions' Z values are not
            // read anywhere in this class.
            this._lph = this._arrangement.LuminairePositions[0].Position.Z;
            this._drawBoundaries = this._settings.DrawBoundariesForDimensions;
            this._drawBorderForLabels = this._settings.DrawBorderForLabels;
            this._axisDescriptionHeight = (int)MeasureText("X", this._settings.FontName, this._settings.FontSizeHugeInPt).Height;
            this._indexTextStyle = new TextStyle
            {
                FontSize = this._settings.FontSizeSmallInPt,
                FontName = this._settings.FontName,
                Background = StdTransparent,
                FontColor = this._settings.FontColor,
                FontWeight = FontWeight.Normal,
                TextAlignment = TextAlignment.Center,
                BoxOrigin = BoxOrigin.TopCenter
            };
            this._labelTextStyle = settings.LabelTextStyle;
            this._xTextStyle = new TextStyle(this._indexTextStyle);
            this._xTextStyle.FontSize = this._settings.FontSizeHugeInPt;
            double maxExtension = this.GetMaxExtension(room);
            double spaceForDimensioning = this.GetSpaceForDimensioning(this._settings);
            // The frame distance must be known before the scale is computed, because
            // GetScaleFactor subtracts it from the canvas extent.
            this._frameDistanceInPx = settings.IgnoreFrameDistance ? 0 : this.FrameDistance;
            // Clamps a zero or near-zero luminaire height to 0.001, e.g. 0.0 becomes 0.001, while
            // 0.05 stays 0.05.
            this._lumHeight = (this._arrangement.LuminaireHeight < 0.001) ? 0.001 : this._arrangement.LuminaireHeight;
            this._scale = this.GetScaleFactor( spaceForDimensioning, this._frameDistanceInPx, maxExtension);
            // Direct/indirect means the G angles start below 90 and end above 90. For example,
            // 0..180 qualifies, while 0..90 does not because the last angle is not greater than
            // 90. Side and front views then centre the luminaire body on its mounting point
            // instead of placing it above.
            this._isDirectAndIndirect = (photometry.GAngles.Last() > 90) && (photometry.GAngles.First() < 90);
            // Dimension labels carry metres for Lux and feet otherwise, matching
            // ConvertDistanceValue.
            this._commonUnits = (this._settings.SystemOfUnits == SystemOfUnits.Lux) ? CommonUnits.Metre : CommonUnits.Foot ;
        }

        /// <summary>
        /// Reports an error through the message handler and returns false when the integrated flux
        /// sum is zero or NaN; any other sum returns true.
        /// </summary>
        public override bool IsAvailable()
        {
            double sum = this.Data.Calculations.IntegratedFluxes.Sum;
            // double.Equals treats NaN as equal to NaN, so this comparison catches a NaN sum,
            // which == would not.
            bool flag = sum.Equals(0.0) || sum.Equals(double.NaN) ;
            if (flag)
            {
                this.Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, "Luminous flux is zero!"));
            }
            return !flag;
        }

        public override void ValidateAndThrow()
        {
        }

        /// <summary>
        /// The order matters here: the top margin and pens are set first, then the canvas, then the
        /// area of interest, which GetRoomOriginInPx and GetOffsetInPx need while DrawView runs.
        /// </summary>
        public override IBitmapWrapper Create( GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);
            // When the luminaires hang within 0.01 of the ceiling, their body drawn in side or
            // front view reaches above the room's top edge. The top margin is then that overhang:
            // the full luminaire height, or half of it for direct/indirect bodies centred on the
            // mounting point. Example: 0.1 m at 40 px/m gives 4 px, or 2 px.
            if (this.Room.Height - this._lph <= 0.01)
            {
                this._topDistanceInPx = this._isDirectAndIndirect ? this.ToPx(this._lumHeight * 0.5, this._scale) : this.ToPx(this._lumHeight, this._scale);
            }
            else
            {
                // Otherwise the margin is the plain frame distance, which is 0 when
                // IgnoreFrameDistance is set.
                this._topDistanceInPx = this._frameDistanceInPx;
            }
            if (this._settings.DrawAxisDescription)
            {
                // Each Create reassigns the margin above before adding to it, so repeated calls do
                // not accumulate.
                this._topDistanceInPx += this._axisDescriptionHeight;
            }
            this._dimensionsPen = this.Gfx.StrokeStyle(this._settings.DimensionPenWidth, this._settings.DimensionPenColor);
            this._boundaryPen = this.Gfx.StrokeStyle(this._settings.BoundaryPenWidth, this._settings.DimensionPenColor);
            this._contourBrush = this.Gfx.StrokeAndFillStyle(this._settings.RoomPenWidth, this._settings.RoomPenColor, this._settings.RoomBrushColor);
            this._arrangementBoundaryPen = this.Gfx.StrokeAndFillStyle(this._settings.ArrangementBorderPenWidth, this._settings.ArrangementBorderPenColor, this._settings.ArrangementBrushColor);
            // The mounting-point dots are fill only, since their stroke colour is transparent.
            this._lphBrush = this.Gfx.StrokeAndFillStyle(this._settings.CoordSysWidth, DialColors.Transparent, this._settings.MountingPointColor);
            // Luminaires and the workplane are outlines only, since their fill is transparent.
            this._luminaireBrush = this.Gfx.StrokeAndFillStyle(this._settings.LuminairePenWidth, this._settings.LuminairePenColor, DialColors.Transparent);
            this._workplaneBrush = this.Gfx.StrokeAndFillStyle(this._settings.WorkplanePenWidth, this._settings.WorkplanePenColor, DialColors.Transparent);
            this.InitializeCanvas();

            // The legend height is always 0 here, so the area of interest covers the whole canvas
            // height.
            this.GetCoordinateSystem( this.GetLegendHeight());
            this.DrawView();

            if (_settings.DrawFrame)
            {
                this.DrawFrame();
            }
            return new BitmapWrapper(Canvas.Transform());
        }

        /// <summary>
        /// Overridden with an empty body, so this chart adds no legend through this hook.
        /// </summary>
        protected override void DrawLegend()
        {
        }

        /// <summary>
        /// Overridden with an empty body, so no coordinate system is drawn through this hook.
        /// </summary>
        protected override void DrawCoordinateSystem()
        {
        }

        protected override int GetLegendHeight()
        {
            return 0;
        }

        protected override void GetCoordinateSystem( int legendHeight)
        {
            // Area of interest spans the canvas width and the canvas height minus the legend
            // height, using the frame width and frame flag from settings.
            this.AoI = new AoI(new Size2D(this.CanvasWidth, this.CanvasHeight - legendHeight), this._settings.FrameWidth, this._settings.DrawFrame);
        }

        /// <summary>
        /// Converts luminaire and sensor sizes to pixels once and passes them to the view routine.
        /// Sensors are drawn as 0.2 m cubes regardless of their real size. View values other than
        /// Top, Side and Front draw nothing.
        /// </summary>
        private void DrawView( )
        {
            int lumWidth = this.ToPx(this._lumWidth, this._scale);
            int lumLength = this.ToPx(this._lumLength, this._scale);
            int lumHeight = this.ToPx(this._lumHeight, this._scale);
            int sensorLength = this.ToPx(0.2, this._scale);
            int sensorWidth = this.ToPx(0.2, this._scale);
            int sensorHeight = this.ToPx(0.2, this._scale);
            switch (this._settings.View)
            {
                case ViewType.Top:
                    this.DrawTopView(Room.Length, this.Room.Width, lumLength, lumWidth, sensorLength, sensorWidth, this._settings.SensorImage);
                    return;
                case ViewType.Side:
                    this.DrawSideView(Room.Length, this.Room.Height, lumLength, lumWidth, lumHeight, sensorLength, sensorWidth, sensorHeight, this._settings.SensorImage);
                    return;
                case ViewType.Front:
                    this.DrawFrontView(this.Room.Width, this.Room.Height, lumLength, lumWidth, lumHeight, sensorLength, sensorWidth, sensorHeight, this._settings.SensorImage);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Top view: the room's length runs to the right and its width downwards. Luminaire X/Y
        /// positions are offset from the room's top-left pixel.
        /// </summary>
        private void DrawTopView( double length, double width, int lumLength, int lumWidth, int sensorLength, int sensorWidth, byte[] bitmap = null)
        {
            // Gap of twice the boundary pen width between the room's bottom edge and the room
            // dimension line. The same amount is taken off the horizontal axis text offset.
            int num = this._boundaryPen.Width.ToInt() * 2;
            // The width of the room length written as text is taken off the room rectangle's
            // width, and half its height shifts the rectangle right, which leaves space for
            // labels.
            var textSize = MeasureText( this.Room.Length.ToString(System.Globalization.CultureInfo.InvariantCulture), this._settings.LabelTextStyle);
            // Takes half extents so that, without left or top alignment, the room is centred on
            // the area of interest.
            Point2D roomOriginInPx = this.GetRoomOriginInPx(length * 0.5, width * 0.5);
            roomOriginInPx.X += (int)(textSize.Height / 2f);
            Size2D roomExtensionInPx = new Size2D(this.ToPx(length, this._scale) - (int)textSize.Width, this.ToPx(width, this._scale));
            IRectangle roomShape = this.Gfx.Rectangle(roomOriginInPx, roomExtensionInPx, this._contourBrush );
            this.Canvas.Childrens.Add(roomShape);
            if (this._settings.DrawBorderForArrangement)
            {
                // Centres the arrangement's outline inside the room. Example: room length 10 m and
                // arrangement length 6 m give a left inset of 2 m, which ToPx turns into pixels.
                Point2D origin = new Point2D(roomOriginInPx.X + this.ToPx((length - this._arrangement.ArrangementLength) / 2.0, this._scale), roomOriginInPx.Y + this.ToPx((width - this._arrangement.ArrangementWidth) / 2.0, this._scale));
                Size2D extension = new Size2D(this.ToPx(this._arrangement.ArrangementLength, this._scale), this.ToPx(this._arrangement.ArrangementWidth, this._scale));
                this.Canvas.Childrens.Add(this.Gfx.Rectangle(origin, extension, this._arrangementBoundaryPen));
            }
            foreach (ProductPosition lp in this._arrangement.LuminairePositions)
            {
                this.InsertProductForTopView(lp, roomOriginInPx, lumLength, lumWidth);
            }
            // Sensors use the same placement as luminaires, at 0.2 m size and drawn from the
            // sensor image when one is set.
            if (this._sensorFieldArrangement != null)
            {
                foreach (ProductPosition lp2 in this._sensorFieldArrangement.SensorPositions)
                {
                    this.InsertProductForTopView(lp2, roomOriginInPx, sensorLength, sensorWidth, bitmap);
                }
            }
            int rank = 1;
            // Because && binds tighter than ||, this reads (room and spacing dimensions) or
            // workplane. The workplane flag raises the rank here even though the top view draws no
            // workplane line.
            if (this._settings.DrawRoomDimensions && this._settings.DrawSpacingDimensions || this._settings.DrawWorkplane)
            {
                rank = 2;
            }
            if (this._settings.DrawRoomDimensions)
            {
                // p and p2 are the bottom-left and bottom-right corners, pushed down by num. The
                // length is dimensioned along the bottom, and the width runs from the top-left
                // corner down to p.
                Point2D p = new Point2D(roomOriginInPx.X, roomOriginInPx.Y + roomExtensionInPx.Height + num);
                Point2D p2 = new Point2D(roomOriginInPx.X + roomExtensionInPx.Width, roomOriginInPx.Y + roomExtensionInPx.Height + num);
                this.InsertRoomDimensioning(p, p2, rank, this.Room.Length, 0);
                this.InsertRoomDimensioning(roomOriginInPx, p, rank, this.Room.Width, 0);
            }
            // Spacing needs at least two luminaires and a second row, because positions 1 and
            // LuminaireCountInLength are indexed directly.
            if (this._settings.DrawSpacingDimensions)
            {
                Size2D offsetInPx = this.GetOffsetInPx(roomExtensionInPx.Width, roomExtensionInPx.Height);
                this.InsertSpacingInLength(roomShape, offsetInPx);
                this.InsertSpacingInHeight(roomShape);
            }
            // Axis texts are added only when at least one kind of dimensioning is drawn.
            if (this._settings.DrawAxisDescription && (this._settings.DrawRoomDimensions || this._settings.DrawSpacingDimensions))
            {
                this.InsertVerticalAxisDescription(roomShape, (int) textSize.Width);
                this.InsertHorizontalAxisDescription(roomShape, (int) textSize.Width - num );
            }
        }

        /// <summary>
        /// Side view: the room's length runs horizontally and its height vertically, with the floor
        /// at the rectangle's bottom edge.
        /// </summary>
        private void DrawSideView( double length, double height, int lumLength, int lumWidth, int lumHeight, int sensorLength, int sensorWidth, int sensorHeight, byte[] bitmap = null)
        {
            int num = this._boundaryPen.Width.ToInt() * 2;
            var textSize = MeasureText(Room.Length.ToString(System.Globalization.CultureInfo.InvariantCulture), this._settings.LabelTextStyle);
            Point2D roomOriginInPx = this.GetRoomOriginInPx(length * 0.5, height * 0.5);
            roomOriginInPx.X += (int)(textSize.Height / 2f);
            Size2D roomExtension = new Size2D(this.ToPx(length, this._scale) - (int)textSize.Width, this.ToPx(height, this._scale));
            IRectangle roomShape = this.Gfx.Rectangle(roomOriginInPx, roomExtension, this._contourBrush);
            this.Canvas.Childrens.Add(roomShape);
            if (this._settings.DrawBorderForArrangement)
            {
                this.DrawArrangementBorderForFrontOrSideView(roomOriginInPx, length, height, this._arrangement.ArrangementLength);
            }
            // Only the first LuminaireCountInLength positions, which is the first row along the
            // length, are drawn. Example: 3 × 2 luminaires gives indices 0, 1 and 2.
            foreach (ProductPosition lp in this._arrangement.LuminairePositions.Take(this._arrangement.LuminaireCountInLength).ToList<ProductPosition>())
            {
                this.InsertProductForSideView(lp.Position, roomOriginInPx, lumLength, lumWidth, lumHeight);
            }
            if (this._sensorFieldArrangement != null)
            {
                foreach (ProductPosition lp2 in this._sensorFieldArrangement.SensorPositions.Take(this._sensorFieldArrangement.SensorCountInLength).ToList<ProductPosition>())
                {
                    this.InsertProductForSideView(lp2.Position, roomOriginInPx, sensorLength, sensorWidth, sensorHeight, bitmap);
                }
            }
            if (this._settings.DrawWorkplane)
            {
                // Screen Y grows downwards, so the workplane line sits workplane-height pixels
                // above the room's bottom edge.
                double num2 = roomShape.Y + roomShape.Height - this.ToPx(this.Room.WorkplaneHeight, this._scale);
                this.Canvas.Childrens.Add(this.Gfx.Line(roomShape.X, num2, roomShape.X + roomShape.Width, num2, this._workplaneBrush));
            }
            if (this._settings.DrawRoomDimensions)
            {
                // Inside this block the first operand is always true, so the rank is 2 exactly
                // when the workplane is also drawn.
                int rank = this._settings.DrawRoomDimensions && this._settings.DrawWorkplane ? 2 : 1;
                Point2D p = new Point2D(roomOriginInPx.X, roomOriginInPx.Y + roomExtension.Height + num);
                Point2D p2 = new Point2D(roomOriginInPx.X + roomExtension.Width, roomOriginInPx.Y + roomExtension.Height + num);
                this.InsertRoomDimensioning(p, p2, rank, this.Room.Length);
                // The height dimension gets a bottom arrow offset equal to the workplane height in
                // pixels, and the workplane height itself is dimensioned separately just after.
                this.InsertRoomDimensioning(roomOriginInPx, p, rank, this.Room.Height, this.ToPx(this.Room.WorkplaneHeight, this._scale));
                this.InsertWorkplaneHeight(roomShape);
            }
            if (this._settings.DrawSpacingDimensions)
            {
                Size2D offsetInPx = this.GetOffsetInPx(roomExtension.Width, roomExtension.Height);
                this.InsertSpacingInLength(roomShape, offsetInPx);
                // In side and front views the spacing option adds the distance from the workplane
                // up to the ceiling instead of a row spacing.
                this.InsertLphHeight(roomShape);
            }
            if (this._settings.DrawAxisDescription && (this._settings.DrawRoomDimensions || this._settings.DrawSpacingDimensions))
            {
                this.InsertVerticalAxisDescription(roomShape, (int)textSize.Width);
                this.InsertHorizontalAxisDescription(roomShape, (int)textSize.Width - num);
            }
        }

        /// <summary>
        /// Front view: the room's width runs horizontally, and each luminaire is placed by its Y
        /// coordinate.
        /// </summary>
        private void DrawFrontView( double width, double height, int lumLength, int lumWidth, int lumHeight, int sensorLength, int sensorWidth, int sensorHeight, byte[] bitmap = null)
        {
            int num = this._boundaryPen.Width.ToInt() * 2;
            var textSize = MeasureText(Room.Length.ToString(System.Globalization.CultureInfo.InvariantCulture), this._settings.LabelTextStyle);
            Point2D roomOriginInPx = this.GetRoomOriginInPx(width * 0.5, height * 0.5);
            roomOriginInPx.X += (int)(textSize.Height / 2f);
            // Unlike the top and side views, the room width is not shortened by the label text
            // width here.
            Size2D roomExtension = new Size2D(this.ToPx(width, this._scale), this.ToPx(height, this._scale));
            IRectangle rect = this.Gfx.Rectangle(roomOriginInPx, roomExtension, this._contourBrush);
            this.Canvas.Childrens.Add(rect);
            if (this._settings.DrawBorderForArrangement)
            {
                this.DrawArrangementBorderForFrontOrSideView(roomOriginInPx, width, height, this._arrangement.ArrangementWidth);
            }
            // Collects the first luminaire of each row, at index i * LuminaireCountInLength.
            // Example: 3 in length and 2 in width gives indices 0 and 3.
            List<Point3D> point3DList = new List<Point3D>();
            for (int i = 0; i < this._arrangement.LuminaireCountInWidth; i++)
            {
                point3DList.Add(this._arrangement.LuminairePositions[i * this._arrangement.LuminaireCountInLength].Position);
            }
            foreach (Point3D point in point3DList)
            {
                this.InsertProductForFrontView(point, roomOriginInPx, lumLength, lumWidth, lumHeight);
            }
            if (this._sensorFieldArrangement != null)
            {
                point3DList = new List<Point3D>();
                for (int i = 0; i < this._sensorFieldArrangement.SensorCountInWidth; i++)
                {
                    // Sensors are picked the same way, using the sensor field's own per-row count.
                    point3DList.Add(this._sensorFieldArrangement.SensorPositions[i * this._sensorFieldArrangement.SensorCountInLength].Position);
                }
                foreach (Point3D point2 in point3DList)
                {
                    this.InsertProductForFrontView(point2, roomOriginInPx, sensorLength, sensorWidth, sensorHeight, bitmap);
                }
            }
            if (this._settings.DrawWorkplane)
            {
                double num2 = rect.Y + rect.Height - this.ToPx(this.Room.WorkplaneHeight, this._scale);
                this.Canvas.Childrens.Add(this.Gfx.Line(rect.X, num2, rect.X + rect.Width, num2, this._workplaneBrush));
            }
            // Rank 2 only when both the room dimensions and the workplane are drawn.
            int rank = 1;
            if (this._settings.DrawRoomDimensions && this._settings.DrawWorkplane)
            {
                rank = 2;
            }
            if (this._settings.DrawRoomDimensions)
            {
                Point2D p = new Point2D(roomOriginInPx.X, roomOriginInPx.Y + roomExtension.Height + num);
                Point2D p2 = new Point2D(roomOriginInPx.X + roomExtension.Width, roomOriginInPx.Y + roomExtension.Height + num);
                this.InsertRoomDimensioning(p, p2, rank, this.Room.Width, 0);
                this.InsertRoomDimensioning(roomOriginInPx, p, rank, this.Room.Height, this.ToPx(this.Room.WorkplaneHeight, this._scale));
                this.InsertWorkplaneHeight(rect);
            }
            if (this._settings.DrawSpacingDimensions)
            {
                Size2D offsetInPx = this.GetOffsetInPx(roomExtension.Width, roomExtension.Height);
                // Dimensions along the width using luminaire Y positions, then the
                // workplane-to-ceiling height.
                this.InsertSpacingInWidth(rect, offsetInPx);
                this.InsertLphHeight(rect);
            }
            if (this._settings.DrawAxisDescription && (this._settings.DrawRoomDimensions || this._settings.DrawSpacingDimensions))
            {
                this.InsertVerticalAxisDescription(rect, (int) textSize.Width);
                this.InsertHorizontalAxisDescription(rect, (int) textSize.Width - num);
            }
        }

        /// <summary>
        /// Draws the arrangement's extent as two vertical lines spanning the full room height,
        /// centred in the room horizontally. It uses a stroke-only style with the arrangement pen's
        /// width and colour, so nothing is filled.
        /// </summary>
        private void DrawArrangementBorderForFrontOrSideView(Point2D originInPx, double roomExtension, double roomHeight, double arrangementExtension)
        {
            IStrokeStyle strokeStyle = this.Gfx.StrokeStyle(this._arrangementBoundaryPen.Width, this._arrangementBoundaryPen.StrokeColor);
            int num = originInPx.X + this.ToPx((roomExtension - arrangementExtension) / 2.0, this._scale);
            Point2D p = new Point2D(num, originInPx.Y);
            Point2D p2 = new Point2D(num, originInPx.Y + this.ToPx(roomHeight, this._scale));
            this.Canvas.Childrens.Add(this.Gfx.Line(p, p2, strokeStyle));
            int dx = this.ToPx(arrangementExtension, this._scale);
            // Moves both end points right by the arrangement extent in pixels to draw the second
            // edge.
            p.X += dx;
            p2.X += dx;
            this.Canvas.Childrens.Add(this.Gfx.Line(p, p2, strokeStyle));
        }

        /// <summary>
        /// Returns the largest of length, width and height; the scale factor divides by this value.
        /// </summary>
        private double GetMaxExtension(IRoom room)
        {
            double result = room.Length;
            if (room.Width > result)
            {
                result = room.Width;
            }
            if (room.Height > result)
            {
                result = room.Height;
            }
            return result;
        }

        /// <summary>
        /// Reserves one band of ScaleFactorPerRank × 2.5 pixels (truncated) for room dimensions,
        /// and one more for spacing or workplane dimensions. Example: 20 px per rank gives 50 px
        /// per band, or 100 px with both.
        /// </summary>
        private double GetSpaceForDimensioning( IViewSettings settings)
        {
            int num = 0;
            int num2 = (int)((double)settings.ScaleFactorPerRank * 2.5);
            if (settings.DrawRoomDimensions)
            {
                num += num2;
            }
            if (settings.DrawSpacingDimensions || settings.DrawWorkplane)
            {
                num += num2;
            }
            return (double)num;
        }

        /// <summary>
        /// Horizontal offset is the frame distance for left alignment, and otherwise the margin
        /// that centres widthInPx in the area of interest. The vertical offset works the same way,
        /// using the top margin plus the frame distance for top alignment.
        /// </summary>
        private Size2D GetOffsetInPx( int widthInPx, int heightInPx)
        {
            int width = (this._settings.HorizontalAlignment == HorizontalAlignment.Left) ? this._frameDistanceInPx : ((this.AoI.Extension.Width - (double)widthInPx) / 2.0).ToInt();
            int height = (this._settings.VerticalAlignment == VerticalAlignment.Top) ? (this._topDistanceInPx + this._frameDistanceInPx) : ((this.AoI.Extension.Height - (double)heightInPx) / 2.0).ToInt();
            return new Size2D(width, height);
        }

        /// <summary>
        /// Receives half extents in metres. Without left or top alignment it returns the
        /// area-of-interest centre minus that half extent in pixels. Example: centre X 400, half
        /// length 5 m and 40 px/m give x = 200.
        /// </summary>
        private Point2D GetRoomOriginInPx( double width, double height)
        {
            int x = (this._settings.HorizontalAlignment == HorizontalAlignment.Left) ? this._frameDistanceInPx : (this.AoI.Centre.X - this.ToPx(width, this._scale));
            int y = (this._settings.VerticalAlignment == VerticalAlignment.Top) ? (this._topDistanceInPx + this._frameDistanceInPx) : (this.AoI.Centre.Y - this.ToPx(height, this._scale));
            return new Point2D(x, y);
        }

        /// <summary>
        /// Fits the largest room dimension into the canvas. When length exceeds width, or height is
        /// at least the length, the height budget is used; otherwise the width budget is used.
        /// Example: 800×600 canvas, frame 20, dimension space 50, largest dimension 10 m gives
        /// 800/600 × 530/10 ≈ 70.7 px/m. The other branch gives 600/800 × 730/10 = 54.75 px/m.
        /// </summary>
        private double GetScaleFactor(double dimDistance, double frameDistanceInPx, double maxDistance)
        {
            if (this.Room.Length > this.Room.Width || this.Room.Height >= this.Room.Length)
            {
                return (double)this.CanvasWidth / (double)this.CanvasHeight * ((double)this.CanvasHeight - frameDistanceInPx - dimDistance) / maxDistance;
            }
            return (double)this.CanvasHeight / (double)this.CanvasWidth * ((double)this.CanvasWidth - frameDistanceInPx - dimDistance) / maxDistance;
        }

        /// <summary>
        /// Draws one room dimension between two pixel points, with the value converted to the
        /// chosen unit system. The rank sets how far the line sits from the shape, via
        /// PixelScalePerRank.
        /// </summary>
        private void InsertRoomDimensioning(Point2D p1, Point2D p2, int rank, double value, int bottomArrowOffset = 0)
        {
            double labelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, value);
            DimensioningSettings dimensioningSettings = new DimensioningSettings( this._labelTextStyle, this._commonUnits)
            {
                P1 = p1,
                P2 = p2,
                Rank = rank,
                LabelContent = labelContent,
                BoundaryPen = this._boundaryPen,
                DimensionsPen = this._dimensionsPen,
                DrawBorder = this._drawBorderForLabels,
                DrawBoundaries = this._drawBoundaries,
                LabelWidth = this._settings.DefaultDimensionLabelWidth,
                PixelScalePerRank = this._settings.ScaleFactorPerRank,
                BottomArrowOffset = bottomArrowOffset
            };
            Dimensioning.Create(this, dimensioningSettings);
        }

        /// <summary>
        /// Dimensions the spacing between luminaires 0 and 1 along X, then reuses the same settings
        /// for a second chain from the room's left edge to luminaire 0, labelled half that spacing.
        /// Example: X positions 1.5 and 4.5 give labels 3 and 1.5. Pixel X values are scale × X
        /// plus the horizontal offset, not the room origin.
        /// </summary>
        private void InsertSpacingInLength(IRectangle roomShape, Size2D move)
        {
            ProductPosition lp = this._arrangement.LuminairePositions[0];
            ProductPosition lp2 = this._arrangement.LuminairePositions[1];
            Point2D point2D = new Point2D(roomShape.X.ToInt(), (roomShape.Y + roomShape.Height).ToInt());
            double num = lp2.Position.X - lp.Position.X;
            int val = (lp.Position.X * this._scale).ToInt() + move.Width;
            int val2 = (lp2.Position.X * this._scale).ToInt() + move.Width;
            DimensioningSettings dimensioningSettings = new DimensioningSettings( this._labelTextStyle, this._commonUnits)
            {
                LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, num),
                P1 = new Point2D(val, point2D.Y),
                P2 = new Point2D(val2, point2D.Y),
                DrawBoundaries = this._drawBoundaries,
                DrawBorder = this._drawBorderForLabels,
                BoundaryPen = this._boundaryPen,
                DimensionsPen = this._dimensionsPen,
                LabelWidth = this._settings.DefaultDimensionLabelWidth,
                PixelScalePerRank = this._settings.ScaleFactorPerRank
            };
            Dimensioning.Create(this, dimensioningSettings);
            // Changes only the label and the end points, so the second chain keeps every pen and
            // style of the first.
            dimensioningSettings.LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, num / 2.0);
            dimensioningSettings.P2 = new Point2D(val, point2D.Y);
            dimensioningSettings.P1 = new Point2D(roomShape.X.ToInt(), point2D.Y);
            Dimensioning.Create(this, dimensioningSettings);
        }

        /// <summary>
        /// Uses luminaire 0, luminaire 1 and the first luminaire of the second row. The first chain
        /// runs from the room's left edge to luminaire 0's Y position and is labelled that Y value.
        /// The second chain joins the pixel positions of luminaire 1 and the second-row luminaire
        /// and is labelled twice that Y value. Example: first Y of 1.2 gives labels 1.2 and 2.4.
        /// </summary>
        private void InsertSpacingInWidth(IRectangle roomShape, Size2D move)
        {
            ProductPosition productPosition = this._arrangement.LuminairePositions[0];
            ProductPosition productPosition2 = this._arrangement.LuminairePositions[1];
            // Needs at least LuminaireCountInLength + 1 positions.
            ProductPosition productPosition3 = this._arrangement.LuminairePositions[this._arrangement.LuminaireCountInLength];
            double length = productPosition.Position.Y;
            Point2D point2D = new Point2D(roomShape.X.ToInt(), (roomShape.Y + roomShape.Height).ToInt());
            int num = (productPosition.Position.Y * this._scale).ToInt() + move.Width;
            int num2 = (productPosition2.Position.Y * this._scale).ToInt() + move.Width;
            int num3 = (productPosition3.Position.Y * this._scale).ToInt() + move.Width;
            DimensioningSettings dimensioningSettings = new DimensioningSettings( this._labelTextStyle, this._commonUnits)
            {
                LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, length),
                P1 = point2D,
                P2 = new Point2D(num, point2D.Y),
                DrawBoundaries = this._drawBoundaries,
                DrawBorder = this._drawBorderForLabels,
                BoundaryPen = this._boundaryPen,
                DimensionsPen = this._dimensionsPen,
                LabelWidth = this._settings.DefaultDimensionLabelWidth,
                PixelScalePerRank = this._settings.ScaleFactorPerRank
            };
            Dimensioning.Create(this, dimensioningSettings);
            dimensioningSettings.LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, length * 2.0);
            dimensioningSettings.P2 = new Point2D(num2, point2D.Y);
            dimensioningSettings.P1 = new Point2D(num3, point2D.Y);
            Dimensioning.Create(this, dimensioningSettings);
        }

        /// <summary>
        /// Compares luminaire 0 with the first luminaire of the second row to get the row spacing
        /// in Y. The first chain rises from the room's bottom-left corner by luminaire 0's Y in
        /// pixels, labelled half the spacing. The second chain continues upward by the full
        /// spacing. Example: Y 1 and 3 give labels 1 and 2.
        /// </summary>
        private void InsertSpacingInHeight(IRectangle roomShape)
        {
            ProductPosition productPosition = this._arrangement.LuminairePositions[0];
            ProductPosition productPosition2 = this._arrangement.LuminairePositions[this._arrangement.LuminaireCountInLength];
            double labelContent = productPosition2.Position.Y - productPosition.Position.Y;
            Point2D point2D = new Point2D(roomShape.X.ToInt(), (roomShape.Y + roomShape.Height).ToInt());
            int num = (productPosition.Position.Y * this._scale).ToInt();
            int num2 = point2D.Y - num;
            int num3 = num2 - (labelContent * this._scale).ToInt();
            DimensioningSettings dimensioningSettings = new DimensioningSettings(this._labelTextStyle, this._commonUnits)
            {
                LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, labelContent * 0.5),
                P1 = new Point2D(point2D.X, point2D.Y - num),
                P2 = point2D,
                DrawBoundaries = this._drawBoundaries,
                DrawBorder = this._drawBorderForLabels,
                BoundaryPen = this._boundaryPen,
                DimensionsPen = this._dimensionsPen,
                LabelWidth = this._settings.DefaultDimensionLabelWidth,
                PixelScalePerRank = this._settings.ScaleFactorPerRank
            };
            Dimensioning.Create(this, dimensioningSettings);
            dimensioningSettings.LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, labelContent);
            dimensioningSettings.P2 = new Point2D(point2D.X, num3);
            dimensioningSettings.P1 = new Point2D(point2D.X, num2);
            Dimensioning.Create(this, dimensioningSettings);
        }

        /// <summary>
        /// Vertical dimension from the room's bottom-left corner up to the workplane height,
        /// labelled with the workplane height.
        /// </summary>
        private void InsertWorkplaneHeight(IRectangle roomShape)
        {
            Point2D point2D = new Point2D(roomShape.X.ToInt(), (roomShape.Y + roomShape.Height).ToInt());
            Point2D point2D2 = new Point2D(point2D.X, point2D.Y - this.ToPx(this.Room.WorkplaneHeight, this._scale));
            DimensioningSettings dimensioningSettings = new DimensioningSettings(this._labelTextStyle, this._commonUnits)
            {
                LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, this.Room.WorkplaneHeight),
                PixelScalePerRank = this._settings.ScaleFactorPerRank,
                P1 = point2D2,
                P2 = point2D,
                DrawBoundaries = this._drawBoundaries,
                DrawBorder = this._drawBorderForLabels,
                BoundaryPen = this._boundaryPen,
                DimensionsPen = this._dimensionsPen,
                LabelWidth = this._settings.DefaultDimensionLabelWidth
            };
            Dimensioning.Create(this, dimensioningSettings);
        }

        /// <summary>
        /// Vertical dimension from the room's top edge down to the workplane line, labelled room
        /// height minus workplane height. Example: 3.0 m and 0.85 m give 2.15.
        /// </summary>
        private void InsertLphHeight(IRectangle roomShape)
        {
            Point2D point2D = new Point2D(roomShape.X.ToInt(), (roomShape.Y + roomShape.Height - this.ToPx(this.Room.WorkplaneHeight, this._scale)).ToInt());
            Point2D point2D2 = new Point2D(point2D.X, roomShape.Y.ToInt());
            DimensioningSettings dimensioningSettings = new DimensioningSettings(this._labelTextStyle, this._commonUnits)
            {
                LabelContent = this.ConvertDistanceValue(this._settings.SystemOfUnits, this.Room.Height - this.Room.WorkplaneHeight),
                P1 = point2D2,
                P2 = point2D,
                DrawBoundaries = this._drawBoundaries,
                DrawBorder = this._drawBorderForLabels,
                BoundaryPen = this._boundaryPen,
                DimensionsPen = this._dimensionsPen,
                LabelWidth = this._settings.DefaultDimensionLabelWidth,
                PixelScalePerRank = this._settings.ScaleFactorPerRank
            };
            Dimensioning.Create(this, dimensioningSettings);
        }

        /// <summary>
        /// Every unit system other than Lux is shown in feet, so incoming values are taken as
        /// metres.
        /// </summary>
        private double ConvertDistanceValue( SystemOfUnits type, double value)
        {
            if (type != SystemOfUnits.Lux)
            {
                return MathToolBox.MeterToFeet(value);
            }
            return value;
        }

        /// <summary>
        /// Chooses how to draw a product in plan. A bitmap becomes an image, a zero pixel width
        /// means a round product whose diameter is the length, and anything else is a rectangle.
        /// Mounting-point dots of radius 2 are added only when no bitmap is used.
        /// </summary>
        private void InsertProductForTopView(ProductPosition lp, Point2D origin, int lumLengthInPx, int lumWidthInPx, byte[] bitmap = null)
        {
            int lphX = origin.X + this.ToPx(lp.Position.X, this._scale);
            int lphY = origin.Y + this.ToPx(lp.Position.Y, this._scale);
            if (bitmap != null)
            {
                this.InsertBitmapInTopView(lp, lphX, lphY, lumLengthInPx, lumWidthInPx, bitmap);
            }
            else if (lumWidthInPx == 0)
            {
                this.InsertRoundProductInTopView(lp, lphX, lphY, lumLengthInPx);
            }
            else
            {
                this.InsertRectangularProductInTopView(lp, lphX, lphY, lumLengthInPx, lumWidthInPx);
            }
            if (this._settings.DrawMountingPoints && bitmap == null)
            {
                this.Canvas.Childrens.Add(this.Gfx.Circle(lphX, lphY, 2.0, this._lphBrush) );
            }
        }

        /// <summary>
        /// Centres the image on the position, with the width argument horizontal and the length
        /// argument vertical. The index text sits half a frame distance left of the image and below
        /// the centre.
        /// </summary>
        private void InsertBitmapInTopView(ProductPosition lp, int lphX, int lphY, int sensorLengthInPx, int sensorWidthInPx, byte[] bitmap)
        {
            int posX = lphX - (int)((double)sensorWidthInPx * 0.5);
            int posY = lphY - (int)((double)sensorLengthInPx * 0.5);
            this.Canvas.Childrens.Add(this.Gfx.Image(posX, posY, sensorWidthInPx, sensorLengthInPx, bitmap));
            if (this._settings.DrawLuminaireIndices)
            {
                this.Canvas.Childrens.Add(this.Gfx.Text(lp.Index.ToString(), posX - this.FrameDistance / 2, lphY + this.FrameDistance / 2, 25.0, this._indexTextStyle, false));
            }
        }

        /// <summary>
        /// The circle's diameter is the length in pixels, and posX is only used to place the index
        /// text at the circle's left side.
        /// </summary>
        private void InsertRoundProductInTopView(ProductPosition lp, int lphX, int lphY, int lumLengthInPx)
        {
            int posX = lphX - (int)((double)lumLengthInPx * 0.5);
            this.Canvas.Childrens.Add(this.Gfx.Circle(lphX, lphY, (double)lumLengthInPx * 0.5, this._luminaireBrush));
            if (this._settings.DrawLuminaireIndices)
            {
                this.Canvas.Childrens.Add(this.Gfx.Text(lp.Index.ToString(), posX - this.FrameDistance / 2, lphY + this.FrameDistance / 2, 25.0, this._indexTextStyle, false));
            }
        }

        /// <summary>
        /// Only an exact rotation of 90 degrees swaps length and width in plan; every other
        /// rotation is drawn unrotated with the length horizontal.
        /// </summary>
        private void InsertRectangularProductInTopView(ProductPosition lp, int lphX, int lphY, int lumLengthInPx, int lumWidthInPx)
        {
            if (!this._arrangement.LuminaireRotationInDegree.Equals(90.0))
            {
                int posX = lphX - (int)((double)lumLengthInPx * 0.5);
                int posY = lphY - (int)((double)lumWidthInPx * 0.5);
                this.Canvas.Childrens.Add(this.Gfx.Rectangle(posX, posY, lumLengthInPx, lumWidthInPx, this._luminaireBrush ));
                if (this._settings.DrawLuminaireIndices)
                {
                    this.Canvas.Childrens.Add(this.Gfx.Text(lp.Index.ToString(), posX - this.FrameDistance / 2, lphY + this.FrameDistance / 2, 25.0, this._indexTextStyle, false));
                    // Returning here has no effect on the outcome, because the else branch would
                    // be skipped anyway.
                    return;
                }
            }
            else
            {
                int posX = lphX - (int)((double)lumWidthInPx * 0.5);
                int posY = lphY - (int)((double)lumLengthInPx * 0.5);
                this.Canvas.Childrens.Add(this.Gfx.Rectangle(posX, posY, lumWidthInPx, lumLengthInPx, this._luminaireBrush));
                if (this._settings.DrawLuminaireIndices)
                {
                    this.Canvas.Childrens.Add(this.Gfx.Text(lp.Index.ToString(), posX - this.FrameDistance / 2, lphY + this.FrameDistance / 2, 25.0, this._indexTextStyle, false ));
                }
            }
        }

        /// <summary>
        /// Places the product horizontally by its X and vertically by the shared mounting height
        /// _lph, not by lph.Z. This includes sensors drawn with a bitmap. The body's top is the
        /// mounting point minus its height, so it sits above the point, or is centred on it for
        /// direct/indirect. Example: bottom at 500 px, _lph 3 m and 40 px/m give 380; a 4 px body
        /// then starts at 376, or 378 if direct/indirect.
        /// </summary>
        private void InsertProductForSideView(Point3D lph, Point2D roomOrigin, int lumLengthInPx, int lumWidthInPx, int lumHeightInPx, byte[] bitmap = null)
        {
            int y = roomOrigin.Y + this.ToPx(this.Room.Height, this._scale);
            int lphX = roomOrigin.X + this.ToPx(lph.X, this._scale);
            int lphY = y - this.ToPx(this._lph, this._scale);
            int num = lphY - lumHeightInPx;
            if (this._isDirectAndIndirect)
            {
                num = lphY - (int)((double)lumHeightInPx * 0.5);
            }
            if (bitmap != null)
            {
                this.InsertBitmapInSideView(lphX, lphY, lumLengthInPx, lumWidthInPx, bitmap);
            }
            else if (lumWidthInPx == 0)
            {
                this.InsertRoundProductInSideView(lphX, num, lumLengthInPx, lumHeightInPx);
            }
            else
            {
                // Seen from the side, an unrotated luminaire shows its length, and one rotated by
                // exactly 90 degrees shows its width.
                if (!this._arrangement.LuminaireRotationInDegree.Equals(90.0))
                {
                    int posX = lphX - (int)((double)lumLengthInPx * 0.5);
                    this.Canvas.Childrens.Add(this.Gfx.Rectangle(posX, num, lumLengthInPx, lumHeightInPx, this._luminaireBrush));
                }
                else
                {
                    int posX = lphX - (int)((double)lumWidthInPx * 0.5);
                    this.Canvas.Childrens.Add(this.Gfx.Rectangle(posX, num, lumWidthInPx, lumHeightInPx, this._luminaireBrush));
                }
            }
            if (this._settings.DrawMountingPoints && bitmap == null)
            {
                this.Canvas.Childrens.Add(this.Gfx.Circle(lphX, lphY, 2.0, this._lphBrush));
            }
        }

        /// <summary>
        /// Centres the image on the mounting point. The callers pass product length and width as
        /// this method's width and height arguments.
        /// </summary>
        private void InsertBitmapInSideView(int lphX, int lphY, int sensorWidthInPx, int sensorHeightInPx, byte[] bitmap)
        {
            int posX = lphX - (int)((double)sensorWidthInPx * 0.5);
            int posY = lphY - (int)((double)sensorHeightInPx * 0.5);
            this.Canvas.Childrens.Add(this.Gfx.Image(posX, posY, sensorWidthInPx, sensorHeightInPx, bitmap, null) );
        }

        /// <summary>
        /// Same vertical placement as the side view, but the horizontal position comes from the
        /// product's Y coordinate.
        /// </summary>
        private void InsertProductForFrontView(Point3D lph, Point2D roomOrigin, int lumLengthInPx, int lumWidthInPx, int lumHeightInPx, byte[] bitmap = null)
        {
            int y = roomOrigin.Y + this.ToPx(this.Room.Height, this._scale);
            int lphX = roomOrigin.X + this.ToPx(lph.Y, this._scale);
            int lphY = y - this.ToPx(this._lph, this._scale);
            int num = lphY - lumHeightInPx;
            if (this._isDirectAndIndirect)
            {
                num = lphY - (int)((double)lumHeightInPx * 0.5);
            }
            if (bitmap != null)
            {
                this.InsertBitmapInSideView(lphX, lphY, lumLengthInPx, lumWidthInPx, bitmap);
            }
            else if (lumWidthInPx == 0)
            {
                this.InsertRoundProductInSideView(lphX, num, lumLengthInPx, lumHeightInPx);
            }
            else
            {
                this.InsertRectangularProductInSideView(lphX, num, lumLengthInPx, lumWidthInPx, lumHeightInPx);
            }
            if (this._settings.DrawMountingPoints && bitmap == null)
            {
                this.Canvas.Childrens.Add(this.Gfx.Circle(lphX, lphY, 2.0, this._lphBrush));
            }
        }

        /// <summary>
        /// A round product seen from the side is drawn as a rectangle whose width is its diameter
        /// and whose height is the product height, with lphY as the top edge.
        /// </summary>
        private void InsertRoundProductInSideView(int lphX, int lphY, int lumLengthInPx, int lumHeightInPx)
        {
            int posX = lphX - (int)((double)lumLengthInPx * 0.5);
            this.Canvas.Childrens.Add(this.Gfx.Rectangle(posX, lphY, lumLengthInPx, lumHeightInPx, this._luminaireBrush));
        }

        /// <summary>
        /// Mirror of the side view: an unrotated luminaire shows its width from the front, and one
        /// rotated by exactly 90 degrees shows its length.
        /// </summary>
        private void InsertRectangularProductInSideView(int lphX, int posY, int lumLengthInPx, int lumWidthInPx, int lumHeightInPx)
        {
            int posX;
            if (!this._arrangement.LuminaireRotationInDegree.Equals(90.0))
            {
                posX = lphX - (int)((double)lumWidthInPx * 0.5);
                this.Canvas.Childrens.Add(this.Gfx.Rectangle(posX, posY, lumWidthInPx, lumHeightInPx, this._luminaireBrush ));
                return;
            }
            posX = lphX - (int)((double)lumLengthInPx * 0.5);
            this.Canvas.Childrens.Add(this.Gfx.Rectangle(posX, posY, lumLengthInPx, lumHeightInPx, this._luminaireBrush));
        }

        /// <summary>
        /// Puts the vertical axis text xOffset pixels left of the shape. It is lifted above the top
        /// edge by half the axis text height plus half the frame distance, on a transparent
        /// background.
        /// </summary>
        private void InsertVerticalAxisDescription(IRectangle rect, int xOffset)
        {
            double posX = rect.X - (double)xOffset;
            double posY = rect.Y - (double)this._axisDescriptionHeight / 2.0 - 0.5 * (double)this.FrameDistance;
            TextStyle textStyle = new TextStyle(this._labelTextStyle)
            {
                Background = DialColors.Transparent
            };
            this.Canvas.Childrens.Add(this.Gfx.Text(this._settings.VerticalAxisText, posX, posY, 20.0, textStyle, false));
        }

        /// <summary>
        /// Puts the horizontal axis text at the right end of the bottom edge, raised by half the
        /// axis text height and moved down by yOffset.
        /// </summary>
        private void InsertHorizontalAxisDescription(IRectangle rect, int yOffset)
        {
            double posX = rect.X + rect.Width;
            double posY = rect.Y + rect.Height - (double)this._axisDescriptionHeight / 2.0 + (double)yOffset;
            TextStyle textStyle = new TextStyle(this._labelTextStyle)
            {
                Background = DialColors.Transparent
            };
            this.Canvas.Childrens.Add(this.Gfx.Text(this._settings.HorizontalAxisText, posX, posY, 20.0, textStyle, false));
        }

        /// <summary>
        /// Multiplies a metre value by the scale and converts it with ToInt. Example: 2.5 m at 40
        /// px/m gives 100 px.
        /// </summary>
        private int ToPx(double value, double scale)
        {
            return (value * scale).ToInt();
        }
    }
}
