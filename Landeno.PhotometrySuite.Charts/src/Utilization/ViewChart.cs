// ReSharper disable EmptyConstructor, InconsistentNaming, ConvertToUsingDeclaration
// ReSharper disable UseObjectOrCollectionInitializer, ArrangeObjectCreationWhenTypeNotEvident

using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonUnits = Landeno.PhotometrySuite.Core.Enums.CommonUnits;
using TextAlignment = Landeno.PhotometrySuite.Core.DataInterface.TextAlignment;

namespace Landeno.PhotometrySuite.Charts.Utilization;

/// <summary>
/// Draws a scaled top, side or front view of a room with its luminaire arrangement and optional
/// sensor field, and adds dimension lines, workplane, mounting points, indices and axis texts as
/// the settings ask. The constructor reads the arrangement, measures text and fixes one
/// metres-to-pixels scale for the room's largest extent. Create then builds the pens and brushes,
/// sets the top margin and the area of interest, and calls DrawView, which picks one of the three
/// view methods. Each view method places the room rectangle through GetRoomOriginInPx and then adds
/// products and dimensions to Canvas.Childrens. The top margin, pens and AoI are set in Create, so
/// the drawing helpers can only run after it.
/// </summary>
public class ViewChart : UtilizationChart, IViewChart
{
	private readonly IFieldArrangement _arrangement;
	private readonly ISensorFieldArrangement _sensorFieldArrangement;
	private readonly int _axisDescriptionHeight;
	private readonly CommonUnits _commonUnits;
	private readonly bool _drawBorderForLabels;
	private readonly bool _drawBoundaries;
	private readonly int _frameDistanceInPx;
	private readonly TextStyle _indexTextStyle;
	private readonly bool _isDirectAndIndirect;
	private readonly TextStyle _labelTextStyle;
	private readonly double _lph;
	private readonly double _lumHeight;
	private readonly double _lumLength;
	private readonly double _lumWidth;
	private readonly double _scale;
	private readonly ViewSettings _settings;
	private readonly TextStyle _xTextStyle;
	private StrokeAndFillStyle _arrangementBoundaryPen;
	private IStrokeStyle _boundaryPen;
	private StrokeAndFillStyle _contourBrush;
	private IStrokeStyle _dimensionsPen;
	private StrokeAndFillStyle _lphBrush;
	private StrokeAndFillStyle _luminaireBrush;
	private int _topDistanceInPx;
	private StrokeAndFillStyle _workplaneBrush;

	public ViewChart(IRoom room, IUtilizationGridResult gridResult, IPhotometryData photometry, ViewSettings settings)
		: base(room, gridResult, photometry, settings)
	{
		_settings = settings;
		// This writes into the settings object passed in, so the caller's ViewSettings also ends
		// up with the gray coordinate system colour.
		_settings.CoordSysColor = LandenoColors.Gray;
		_arrangement = gridResult.Arrangement;
		_sensorFieldArrangement = gridResult.SensorFieldArrangement;

		_lumWidth = _arrangement.LuminaireWidth;
		_lumLength = _arrangement.LuminaireLength;
		// The mounting height comes from the first luminaire only, so the arrangement needs at
		// least one position. Side and front views draw every luminaire at this height, whatever
		// each position's own Z is.
		_lph = _arrangement.LuminairePositions[0].Position.Z;
		_drawBoundaries = _settings.DrawBoundariesForDimensions;
		_drawBorderForLabels = _settings.DrawBorderForLabels;
		// The measured height of a sample label in the huge font is the extra top margin that
		// Create reserves when axis descriptions are drawn.
		_axisDescriptionHeight = (int) MeasureText("Left", _settings.FontName, _settings.FontSizeHugeInPt).Height;
		_indexTextStyle = new TextStyle
		{
			FontSize = _settings.FontSizeSmallInPt,
			FontName = _settings.FontName,
			Background = StdTransparent,
			FontColor = _settings.FontColor,
			FontWeight = FontWeight.Regular,
			TextAlignment = TextAlignment.Middle,
			BoxOrigin = BoxOrigin.BottomLeft
		};
		_labelTextStyle = settings.LabelTextStyle;
		// This copies the index style and only enlarges the font, so the two styles share all
		// other properties.
		_xTextStyle = new TextStyle(_indexTextStyle);
		_xTextStyle.FontSize = _settings.FontSizeHugeInPt;

		var maxDistance = GetMaxExtension(room);
		var dimDistance = GetSpaceForDimensioning(_settings);
		_frameDistanceInPx = settings.IgnoreFrameDistance ? 0 : FrameDistance;
		// A height below 0.001 is raised to 0.001, so side and front views still get a nonzero
		// luminaire height to scale.
		_lumHeight = _arrangement.LuminaireHeight < 0.001 ? 0.001 : _arrangement.LuminaireHeight;
		// The scale is fixed here from the canvas size and is reused by every later ToPx call.
		// GetSpaceForDimensioning returns pixels, which are subtracted from the canvas size next
		// to the frame distance.
		_scale = GetScaleFactor(dimDistance, _frameDistanceInPx, maxDistance);
		// The distribution counts as direct and indirect when its gamma angles reach both below
		// and above 90 degrees. Such luminaires are drawn centred on their mounting point instead
		// of sitting above it.
		_isDirectAndIndirect = photometry.GAngles.Last() > 90 && photometry.GAngles.First() < 90;
		_commonUnits = _settings.SystemOfUnits == SystemOfUnits.Metric
			? CommonUnits.Metric
			: CommonUnits.Imperial;
	}

	public override bool IsAvailable()
	{
		// The chart is refused when the summed integrated flux is zero or NaN. double.Equals
		// treats NaN as equal to NaN, so the second check does catch it.
		var sum = Data.Calculations.IntegratedFluxes.Sum;
		var isInvalid = sum.Equals(0.0) || sum.Equals(double.NaN);
		if (isInvalid)
		{
			Data.MsgHandler.SendMessage(this,
				new MessageEventArgs(MessageType.Error, "Luminous flux is zero!"));
		}
		return !isInvalid;
	}

	public override void ValidateAndThrow()
	{

	}

	public override bool Create()
	{
		base.Create();
		// When the luminaire hangs within 1 cm of the ceiling, the top margin becomes the
		// luminaire's pixel height, or half of it for direct and indirect. The body drawn above
		// the mounting point then stays on the canvas. Otherwise the normal frame distance is
		// used.
		if (Room.Height - _lph <= 0.01)
		{
			_topDistanceInPx = _isDirectAndIndirect
				? ToPx(_lumHeight * 0.5, _scale)
				: ToPx(_lumHeight, _scale);
		}
		else
		{
			_topDistanceInPx = _frameDistanceInPx;
		}

		if (_settings.DrawAxisDescription)
		{
			// The margin is made larger before GetRoomOriginInPx reads it, so top-aligned rooms
			// move down and leave room for the axis text.
			_topDistanceInPx += _axisDescriptionHeight;
		}
		_dimensionsPen = GfxFactory.StrokeStyle(_settings.DimensionPenWidth, _settings.DimensionPenColor);
		_boundaryPen = GfxFactory.StrokeStyle(_settings.BoundaryPenWidth, _settings.DimensionPenColor);
		_contourBrush = GfxFactory.StrokeAndFillStyle(_settings.RoomPenWidth, _settings.RoomPenColor,
			_settings.RoomBrushColor);
		_arrangementBoundaryPen = GfxFactory.StrokeAndFillStyle(_settings.ArrangementBorderPenWidth,
			_settings.ArrangementBorderPenColor, _settings.ArrangementBrushColor);
		_lphBrush = GfxFactory.StrokeAndFillStyle(_settings.CoordSysWidth, LandenoColors.Transparent,
			_settings.MountingPointColor);
		_luminaireBrush = GfxFactory.StrokeAndFillStyle(_settings.LuminairePenWidth, _settings.LuminairePenColor,
			LandenoColors.Transparent);
		_workplaneBrush = GfxFactory.StrokeAndFillStyle(_settings.WorkplanePenWidth, _settings.WorkplanePenColor,
			LandenoColors.Transparent);
		// The order matters here. The canvas must exist before the AoI is built from its size, and
		// DrawView needs both the AoI and the styles above.
		InitializeCanvas();
		var legendHeight = GetLegendHeight();
		GetCoordinateSystem(legendHeight);
		DrawView();
		if (_settings.DrawFrame) DrawFrame();

		return true;
	}

	protected override void DrawLegend()
	{
		// No legend for ViewChart, yet
	}

	protected override void DrawCoordinateSystem()
	{
		//no coordinate system for this chart
	}

	protected override int GetLegendHeight()
	{
		//empty as no legend here
		return 0;
	}

	protected override void GetCoordinateSystem(int legendHeight)
	{
		// With a legend height of 0 the area of interest covers the whole canvas.
		AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight),
			_settings.FrameWidth, _settings.DrawFrame);
	}

	private void DrawView()
	{
		// The local names are crossed: lumLength holds the luminaire width in pixels and lumWidth
		// its length. The view methods take them in swapped order, so their lumLength parameter
		// ends up with the length again.
		var lumLength = ToPx(_lumWidth, _scale);
		var lumWidth = ToPx(_lumLength, _scale);
		var lumHeight = ToPx(_lumHeight, _scale);
		// Sensors are always drawn as 0.2 m cubes, whatever their real size.
		var sensorLength = ToPx(0.2, _scale);
		var sensorWidth = ToPx(0.2, _scale);
		var sensorHeight = ToPx(0.2, _scale);

		// A View value other than Top, Side or Front leaves the canvas with no room drawn.
		switch (_settings.View)
		{
			case ViewType.Top:
				DrawTopView(Room.Length, Room.Width, lumWidth, lumLength, sensorLength, sensorWidth, _settings.SensorImage);
				break;

			case ViewType.Side:
				DrawSideView(Room.Length, Room.Height, lumWidth, lumLength, lumHeight, sensorLength, sensorWidth, sensorHeight, _settings.SensorImage);
				break;

			case ViewType.Front:
				DrawFrontView(Room.Width, Room.Height, lumWidth, lumLength, lumHeight, sensorLength, sensorWidth, sensorHeight, _settings.SensorImage);
				break;
		}
	}

	private void DrawTopView(double length, double width, int lumLength, int lumWidth, int sensorLength,
		int sensorWidth, byte[]? bitmap = null)
	{
		// The measured Room.Length label supplies two offsets. Half its height shifts the room
		// right, and its width is how far the vertical axis text sits left of the room.
		var origin = MeasureText(Room.Length.ToString(System.Globalization.CultureInfo.InvariantCulture),
			_settings.LabelTextStyle);
		// Passing half the room size centres the room in the AoI unless the alignment is left or
		// top. For example, a 10 m room at 50 px per metre with the AoI centre at x = 400 gives x
		// = 400 - 250 = 150.
		var originInPx = GetRoomOriginInPx(length * 0.5, width * 0.5);
		originInPx.X += (int) (origin.Height / 2F);
		var roomSizeInPx = new MutableSize2D(ToPx(length, _scale), ToPx(width, _scale));
		var area = GfxFactory.Rectangle(originInPx, roomSizeInPx, _contourBrush);
		Canvas.Childrens.Add(area);

		if (_settings.DrawBorderForArrangement)
		{
			// The arrangement border is centred in the room. With a 10 m room and an 8 m
			// arrangement, it starts 1 m in from the left wall.
			var arrangementOriginInPx = new MutablePoint2D(
				originInPx.X + ToPx((length - _arrangement.ArrangementLength) / 2.0, _scale),
				originInPx.Y + ToPx((width - _arrangement.ArrangementWidth) / 2.0, _scale));
			var arrangementSizeInPx = new MutableSize2D(ToPx(_arrangement.ArrangementLength, _scale),
				ToPx(_arrangement.ArrangementWidth, _scale));
			Canvas.Childrens.Add(GfxFactory.Rectangle(arrangementOriginInPx, arrangementSizeInPx,
				_arrangementBoundaryPen));
		}

		foreach (var lp in _arrangement.LuminairePositions)
		{
			InsertProductForTopView(lp, originInPx, lumLength, lumWidth);
		}

		// The sensor field is optional. Only sensors receive the bitmap, which turns them into
		// images and suppresses their mounting points.
		if (_sensorFieldArrangement is not null)
		{
			foreach (var sp in _sensorFieldArrangement.SensorPositions)
			{
				InsertProductForTopView(sp, originInPx, sensorLength, sensorWidth, bitmap);
			}
		}

		// Rank sets how far out a dimension line is drawn. Room dimensions move to the second rank
		// when a spacing row or the workplane also needs space.
		var rank = 1;
		if ((_settings.DrawRoomDimensions && _settings.DrawSpacingDimensions) || _settings.DrawWorkplane) rank = 2;

		if (_settings.DrawRoomDimensions)
		{
			var p2 = new MutablePoint2D(originInPx.X, originInPx.Y + roomSizeInPx.Height);
			var p3 = new MutablePoint2D(originInPx.X + roomSizeInPx.Width, originInPx.Y + roomSizeInPx.Height);
			// The first call dimensions the room length along the lower edge. The second
			// dimensions the width along the left edge, from the top corner to the bottom corner.
			InsertRoomDimensioning(p2, p3, rank, Room.Length);
			InsertRoomDimensioning(originInPx, p2, rank, Room.Width);
		}

		if (_settings.DrawSpacingDimensions)
		{
			// The spacing helpers place their marks through this alignment offset and not through
			// originInPx.
			var move = GetOffsetInPx(roomSizeInPx.Width, roomSizeInPx.Height);
			InsertSpacingInLength(area, move);
			InsertSpacingInHeight(area);
		}

		if (_settings.DrawAxisDescription && (_settings.DrawRoomDimensions || _settings.DrawSpacingDimensions))
		{
			// The offset grows with the rank. At 20 px per rank and rank 2 it is 40, and the
			// horizontal axis text then sits 10 px right and 20 px below the room corner.
			var offset = _settings.ScaleFactorPerRank * rank;
			InsertVerticalAxisDescription(area, (int)origin.Width);
			InsertHorizontalAxisDescription(area, offset);
		}
	}

	private void DrawSideView(double length, double height, int lumLength, int lumWidth, int lumHeight,
		int sensorLength, int sensorWidth, int sensorHeight, byte[]? bitmap = null)
	{
		var origin = MeasureText(Room.Length.ToString(System.Globalization.CultureInfo.InvariantCulture),
			_settings.LabelTextStyle);
		// Here the vertical room extent is the height, so Y centres on half of Room.Height.
		var originInPx = GetRoomOriginInPx(length * 0.5, height * 0.5);
		originInPx.X += (int) (origin.Height / 2F);
		var roomSizeInPx = new MutableSize2D(ToPx(length, _scale), ToPx(height, _scale));
		var area = GfxFactory.Rectangle(originInPx, roomSizeInPx, _contourBrush);
		Canvas.Childrens.Add(area);

		// The side view only has vertical lines at the start and end of the arrangement length,
		// because the arrangement has no height.
		if (_settings.DrawBorderForArrangement)
			DrawArrangementBorderForFrontOrSideView(originInPx, length, height, _arrangement.ArrangementLength);

		// Positions are stored row by row along the length, so the first LuminaireCountInLength
		// entries are the row seen from the side.
		foreach (var lp in _arrangement.LuminairePositions.Take(_arrangement.LuminaireCountInLength).ToList())
		{
			InsertProductForSideView(lp.Position, originInPx, lumLength, lumWidth, lumHeight);
		}

		if (_sensorFieldArrangement is not null)
		{
			//all sensor positions are in a single row in side view
			foreach (var sp in _sensorFieldArrangement.SensorPositions.Take(_sensorFieldArrangement.SensorCountInLength).ToList())
			{
				InsertProductForSideView(sp.Position, originInPx, sensorLength, sensorWidth, sensorHeight, bitmap);
			}
		}

		if (_settings.DrawWorkplane)
		{
			// The sum Top + Bottom is used as the floor line, and the workplane is drawn that many
			// scaled metres above it. The line is inset by the pen width at both walls.
			var lineTopByPx = area.Top + area.Bottom - ToPx(Room.WorkplaneHeight, _scale);
			Canvas.Childrens.Add(GfxFactory.Line(area.Left + _workplaneBrush.Width, lineTopByPx,
				area.Left + area.Right - _workplaneBrush.Width, lineTopByPx, _workplaneBrush));
		}

		var rank = 1;
		// Unlike the top view, rank 2 depends only on room dimensions together with the workplane.
		if (_settings.DrawRoomDimensions && _settings.DrawWorkplane) rank = 2;

		if (_settings.DrawRoomDimensions)
		{
			var p2 = new MutablePoint2D(originInPx.X, originInPx.Y + roomSizeInPx.Height);
			var p3 = new MutablePoint2D(originInPx.X + roomSizeInPx.Width, originInPx.Y + roomSizeInPx.Height);
			InsertRoomDimensioning(p2, p3, rank, Room.Length);
			InsertRoomDimensioning(originInPx, p2, rank, Room.Height);
			// The workplane height is only dimensioned when room dimensions are on, even if the
			// workplane line itself is drawn.
			InsertWorkplaneHeight(area);
		}

		if (_settings.DrawSpacingDimensions)
		{
			var move = GetOffsetInPx(roomSizeInPx.Width, roomSizeInPx.Height);
			InsertSpacingInLength(area, move);
			// In the side and front views, spacing dimensions add the span from the workplane up
			// to the room top, not a luminaire spacing in height.
			InsertLphHeight(area);
		}

		if (_settings.DrawAxisDescription && (_settings.DrawRoomDimensions || _settings.DrawSpacingDimensions))
		{
			var offset = _settings.ScaleFactorPerRank * rank;
			InsertVerticalAxisDescription(area, (int) origin.Width);
			InsertHorizontalAxisDescription(area, offset);
		}
	}

	private void DrawFrontView(double width, double height, int lumLength, int lumWidth, int lumHeight,
		int sensorLength, int sensorWidth, int sensorHeight, byte[]? bitmap = null)
	{
		var origin = MeasureText(Room.Length.ToString(System.Globalization.CultureInfo.InvariantCulture),
			_settings.LabelTextStyle);
		// The front view looks along the room length, so its horizontal axis is the room width and
		// products are placed by their Y coordinate.
		var originInPx = GetRoomOriginInPx(width * 0.5, height * 0.5);
		originInPx.X += (int) (origin.Height / 2F);
		var roomSizeInPx = new MutableSize2D(ToPx(width, _scale), ToPx(height, _scale));
		var area = GfxFactory.Rectangle(originInPx, roomSizeInPx, _contourBrush);
		Canvas.Childrens.Add(area);

		if (_settings.DrawBorderForArrangement)
			DrawArrangementBorderForFrontOrSideView(originInPx, width, height, _arrangement.ArrangementWidth);

		// there is only one position on y-axis
		var frontView = new List<Point3D>();
		// The entry at i times LuminaireCountInLength is the first luminaire of row i. With 3
		// luminaires per row and 2 rows, these are indices 0 and 3.
		for (var i = 0; i < _arrangement.LuminaireCountInWidth; i++)
		{
			frontView.Add(_arrangement.LuminairePositions[i * _arrangement.LuminaireCountInLength].Position);
		}

		foreach (var lp in frontView)
		{
			InsertProductForFrontView(lp, originInPx, lumLength, lumWidth, lumHeight);
		}

		if (_sensorFieldArrangement is not null)
		{
			// The same row-start selection is applied to sensors. It uses the sensor counts and
			// replaces the luminaire list.
			frontView = new List<Point3D>();
			for (var i = 0; i < _sensorFieldArrangement.SensorCountInWidth; i++)
			{
				frontView.Add(_sensorFieldArrangement.SensorPositions[i * _sensorFieldArrangement.SensorCountInLength]
					.Position);
			}

			foreach (var sp in frontView)
				InsertProductForFrontView(sp, originInPx, sensorLength, sensorWidth, sensorHeight, bitmap);
		}

		if (_settings.DrawWorkplane)
		{
			var lineTopByPx = area.Top + area.Bottom - ToPx(Room.WorkplaneHeight, _scale);
			Canvas.Childrens.Add(GfxFactory.Line(area.Left + _workplaneBrush.Width, lineTopByPx,
				area.Left + area.Right - _workplaneBrush.Width, lineTopByPx, _workplaneBrush));
		}

		var rank = 1;
		if (_settings.DrawRoomDimensions && _settings.DrawWorkplane) rank = 2;

		if (_settings.DrawRoomDimensions)
		{
			var p2 = new MutablePoint2D(originInPx.X, originInPx.Y + roomSizeInPx.Height);
			var p3 = new MutablePoint2D(originInPx.X + roomSizeInPx.Width, originInPx.Y + roomSizeInPx.Height);
			InsertRoomDimensioning(p2, p3, rank, Room.Width);
			InsertRoomDimensioning(originInPx, p2, rank, Room.Height);
			InsertWorkplaneHeight(area);
		}

		if (_settings.DrawSpacingDimensions)
		{
			var move = GetOffsetInPx(roomSizeInPx.Width, roomSizeInPx.Height);
			// The width spacing helper is used here in place of the length one, because the
			// visible axis is the width.
			InsertSpacingInWidth(area, move);
			InsertLphHeight(area);
		}

		if (_settings.DrawAxisDescription && (_settings.DrawRoomDimensions || _settings.DrawSpacingDimensions))
		{
			var offset = _settings.ScaleFactorPerRank * rank;
			InsertVerticalAxisDescription(area, (int) origin.Width);
			InsertHorizontalAxisDescription(area, offset);
		}
	}

	private void DrawArrangementBorderForFrontOrSideView(MutablePoint2D originInPx, double roomExtension,
		double roomHeight, double arrangementExtension)
	{
		// A plain stroke is built from the fill style's width and colour, since only lines are
		// drawn and no area is filled.
		var borderStyle = GfxFactory.StrokeStyle(
			_arrangementBoundaryPen.Width, _arrangementBoundaryPen.StrokeColor);
		// The first line sits where the centred arrangement begins. The second is moved right by
		// the arrangement extent in pixels, which reuses both points.
		var borderInPosX = originInPx.X + ToPx((roomExtension - arrangementExtension) / 2.0, _scale);
		var borderLeftTop = new MutablePoint2D(borderInPosX, originInPx.Y);
		var borderLeftBottom = new MutablePoint2D(borderInPosX, originInPx.Y + ToPx(roomHeight, _scale));
		Canvas.Childrens.Add(GfxFactory.Line(borderLeftTop, borderLeftBottom, borderStyle));
		var borderWidthInPx = ToPx(arrangementExtension, _scale);
		borderLeftTop.X += borderWidthInPx;
		borderLeftBottom.X += borderWidthInPx;
		Canvas.Childrens.Add(GfxFactory.Line(borderLeftTop, borderLeftBottom, borderStyle));
	}

	private double GetMaxExtension(IRoom room)
	{
		// This returns the largest of length, width and height. For 8 by 5 by 3 m it returns 8, so
		// the scale keeps the biggest extent on the canvas.
		var maxExtension = room.Length;
		if (room.Width > maxExtension)
		{
			maxExtension = room.Width;
		}

		if (room.Height > maxExtension)
		{
			maxExtension = room.Height;
		}

		return maxExtension;
	}

	private double GetSpaceForDimensioning(ViewSettings settings)
	{
		var height = 0;
		// Each active dimension row reserves 2.5 ranks of pixels. At 20 px per rank that is 50 px,
		// or 100 px when both rows are on.
		var dimensioningStep = (int) (settings.ScaleFactorPerRank * 2.5);
		if (settings.DrawRoomDimensions)
		{
			height += dimensioningStep;
		}

		if (settings.DrawSpacingDimensions || settings.DrawWorkplane)
		{
			height += dimensioningStep;
		}

		return height;
	}

	private MutableSize2D GetOffsetInPx(int widthInPx, int heightInPx)
	{
		// For left or top alignment the offset is the fixed margin. Otherwise it centres the size
		// in the AoI, for example (800 - 600) / 2 = 100 px.
		var x = _settings.HorizontalAlignment == HorizontalAlignment.Left
			? _frameDistanceInPx
			: ((AoI.Extension.Width - widthInPx) / 2.0).ToInt();
		var y = _settings.VerticalAlignment == VerticalAlignment.Top
			? _topDistanceInPx + _frameDistanceInPx
			: ((AoI.Extension.Height - heightInPx) / 2.0).ToInt();
		return new MutableSize2D(x, y);
	}

	private MutablePoint2D GetRoomOriginInPx(double width, double height)
	{
		// The width and height passed in are already halved, so subtracting them from the AoI
		// centre centres the room.
		var x = _settings.HorizontalAlignment == HorizontalAlignment.Left
			? _frameDistanceInPx
			: AoI.Centre.X - ToPx(width, _scale);
		// Top alignment adds the frame distance to the top margin, which already includes that
		// distance or replaces it.
		var y = _settings.VerticalAlignment == VerticalAlignment.Top
			? _topDistanceInPx + _frameDistanceInPx
			: AoI.Centre.Y - ToPx(height, _scale);

		return new MutablePoint2D(x, y);
	}

	private double GetScaleFactor(double dimDistance, double frameDistanceInPx, double maxDistance)
	{
		// The canvas side chosen depends on which room extent dominates. For an 800 by 600 canvas,
		// a 10 m long room, 20 px frame and 50 px of dimension space: 1.333 * (600 - 20 - 50) / 10
		// = 70.7 px per metre.
		var chartRatio = (double) CanvasWidth / CanvasHeight;
		return Room.Length > Room.Width || Room.Height >= Room.Length
			? chartRatio * (CanvasHeight - frameDistanceInPx - dimDistance) / maxDistance
			: (double) CanvasHeight / CanvasWidth * (CanvasWidth - frameDistanceInPx - dimDistance) / maxDistance;
	}

	private void InsertRoomDimensioning(MutablePoint2D p1, MutablePoint2D p2, int rank, double value,
		int bottomArrowOffset = 0)
	{
		// The value is converted for the label only. The endpoints are already in pixels.
		var distance = ConvertDistanceValue(_settings.SystemOfUnits, value);
		var dimPara = new DimensioningSettings(_labelTextStyle, _commonUnits)
		{
			P1 = p1,
			P2 = p2,
			Rank = rank,
			LabelContent = distance,
			BoundaryPen = _boundaryPen,
			DimensionsPen = _dimensionsPen,
			DrawBorder = _drawBorderForLabels,
			DrawBoundaries = _drawBoundaries,
			LabelWidth = _settings.DefaultDimensionLabelWidth,
			PixelScalePerRank = _settings.ScaleFactorPerRank,
			BottomArrowOffset = bottomArrowOffset
		};
		// Dimensioning draws into this chart, so the line is added to the same canvas.
		Dimensioning.Create(this, dimPara);
	}

	private void InsertSpacingInLength(RectangleShape roomShape, MutableSize2D move)
	{
		// At least two luminaires are needed to measure a spacing. Entries 0 and 1 are neighbours
		// along the length.
		if (_arrangement.LuminairePositions.Count() < 2) return;
		var p1 = _arrangement.LuminairePositions[0];
		var p2 = _arrangement.LuminairePositions[1];
		var lphA = new MutablePoint2D(roomShape.Left.ToInt(), (roomShape.Top + roomShape.Bottom).ToInt());
		var dx = p2.Position.X - p1.Position.X;
		var x1 = (p1.Position.X * _scale).ToInt() + move.Width;
		var x2 = (p2.Position.X * _scale).ToInt() + move.Width;
		// Both dimensions sit on the floor line. The first spans the two luminaires and is
		// labelled with their distance.
		var pos = new DimensioningSettings(_labelTextStyle, _commonUnits)
		{
			LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, dx),
			P1 = new MutablePoint2D(x1, lphA.Y),
			P2 = new MutablePoint2D(x2, lphA.Y),
			DrawBoundaries = _drawBoundaries,
			DrawBorder = _drawBorderForLabels,
			BoundaryPen = _boundaryPen,
			DimensionsPen = _dimensionsPen,
			LabelWidth = _settings.DefaultDimensionLabelWidth,
			PixelScalePerRank = _settings.ScaleFactorPerRank
		};
		Dimensioning.Create(this, pos);
		// The settings object is reused. The second dimension runs from the left wall to the first
		// luminaire and is labelled half the spacing, whatever that wall distance really is.
		pos.LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, dx / 2.0);
		pos.P2 = new MutablePoint2D(x1, lphA.Y);
		pos.P1 = new MutablePoint2D(roomShape.Left.ToInt(), lphA.Y);
		Dimensioning.Create(this, pos);
	}

	private void InsertSpacingInWidth(RectangleShape roomShape, MutableSize2D move)
	{
		// If the count does not exceed one row, there is only a single row across the width and
		// nothing is dimensioned.
		if (_arrangement.LuminairePositions.Count() <= _arrangement.LuminaireCountInLength) return;
		var p1 = _arrangement.LuminairePositions[0];
		var p2 = _arrangement.LuminairePositions[1];
		// Entry LuminaireCountInLength is the first luminaire of the second row, the neighbour of
		// entry 0 across the width.
		var p3 = _arrangement.LuminairePositions[_arrangement.LuminaireCountInLength];
		var dy = p1.Position.Y;
		var lphA = new MutablePoint2D(roomShape.Left.ToInt(), (roomShape.Top + roomShape.Bottom).ToInt());
		var y1 = (p1.Position.Y * _scale).ToInt() + move.Width;
		var y2 = (p2.Position.Y * _scale).ToInt() + move.Width;
		var y3 = (p3.Position.Y * _scale).ToInt() + move.Width;
		// The first dimension runs from the left floor corner to the first row and is labelled
		// with that row's Y coordinate.
		var pos = new DimensioningSettings(_labelTextStyle, _commonUnits)
		{
			LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, dy),
			P1 = lphA,
			P2 = new MutablePoint2D(y1, lphA.Y),
			DrawBoundaries = _drawBoundaries,
			DrawBorder = _drawBorderForLabels,
			BoundaryPen = _boundaryPen,
			DimensionsPen = _dimensionsPen,
			LabelWidth = _settings.DefaultDimensionLabelWidth,
			PixelScalePerRank = _settings.ScaleFactorPerRank
		};
		Dimensioning.Create(this, pos);
		// The second label is twice the first row's Y coordinate. Its endpoints are the scaled Y
		// of entries 1 and LuminaireCountInLength.
		pos.LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, dy * 2.0);
		pos.P2 = new MutablePoint2D(y2, lphA.Y);
		pos.P1 = new MutablePoint2D(y3, lphA.Y);
		Dimensioning.Create(this, pos);
	}

	private void InsertSpacingInHeight(RectangleShape roomShape)
	{
		// In the top view the vertical page axis is the room width, so this needs a second row,
		// just as InsertSpacingInWidth does.
		if (_arrangement.LuminairePositions.Count() <= _arrangement.LuminaireCountInLength) return;
		var p1 = _arrangement.LuminairePositions[0];
		var p2 = _arrangement.LuminairePositions[_arrangement.LuminaireCountInLength];
		var dz = p2.Position.Y - p1.Position.Y;
		var orYA = new MutablePoint2D(roomShape.Left.ToInt(), (roomShape.Top + roomShape.Bottom).ToInt());
		// The distance of the first row from the wall is measured upward from the floor line. The
		// span between rows lies above it.
		var y0 = (p1.Position.Y * _scale).ToInt();
		var y2 = orYA.Y - y0;
		var y1 = y2 - (dz * _scale).ToInt();
		// The first dimension covers the wall to the first row and is labelled half the row
		// spacing. The second covers the full row spacing.
		var pos = new DimensioningSettings(_labelTextStyle, _commonUnits)
		{
			LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, dz / 2.0),
			P1 = new MutablePoint2D(orYA.X, orYA.Y - y0),
			P2 = orYA,
			DrawBoundaries = _drawBoundaries,
			DrawBorder = _drawBorderForLabels,
			BoundaryPen = _boundaryPen,
			DimensionsPen = _dimensionsPen,
			LabelWidth = _settings.DefaultDimensionLabelWidth,
			PixelScalePerRank = _settings.ScaleFactorPerRank
		};
		Dimensioning.Create(this, pos);
		pos.LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, dz);
		pos.P2 = new MutablePoint2D(orYA.X, y1);
		pos.P1 = new MutablePoint2D(orYA.X, y2);
		Dimensioning.Create(this, pos);
	}

	private void InsertWorkplaneHeight(RectangleShape roomShape)
	{
		// The start point moves right by the boundary pen width, rounded up. The dimension runs
		// from the floor line up to the workplane.
		var orYA = new MutablePoint2D(roomShape.Left.ToInt() + (int) Math.Ceiling(_boundaryPen.Width),
			(roomShape.Top + roomShape.Bottom).ToInt());
		var orYO = new MutablePoint2D(orYA.X, orYA.Y - ToPx(Room.WorkplaneHeight, _scale));
		var pos = new DimensioningSettings(_labelTextStyle, _commonUnits)
		{
			LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, Room.WorkplaneHeight),
			PixelScalePerRank = _settings.ScaleFactorPerRank,
			P1 = orYO,
			P2 = orYA,
			DrawBoundaries = _drawBoundaries,
			DrawBorder = _drawBorderForLabels,
			BoundaryPen = _boundaryPen,
			DimensionsPen = _dimensionsPen,
			LabelWidth = _settings.DefaultDimensionLabelWidth
		};
		Dimensioning.Create(this, pos);
	}

	private void InsertLphHeight(RectangleShape roomShape)
	{
		// The dimension runs from the workplane line up to the room's top edge. It is labelled
		// room height minus workplane height.
		var orYO = new MutablePoint2D(roomShape.Left.ToInt(),
			(roomShape.Top + roomShape.Bottom - ToPx(Room.WorkplaneHeight, _scale)).ToInt());
		var orXY = new MutablePoint2D(orYO.X, roomShape.Top.ToInt());
		var pos = new DimensioningSettings(_labelTextStyle, _commonUnits)
		{
			LabelContent = ConvertDistanceValue(_settings.SystemOfUnits, Room.Height - Room.WorkplaneHeight),
			P1 = orXY,
			P2 = orYO,
			DrawBoundaries = _drawBoundaries,
			DrawBorder = _drawBorderForLabels,
			BoundaryPen = _boundaryPen,
			DimensionsPen = _dimensionsPen,
			LabelWidth = _settings.DefaultDimensionLabelWidth,
			PixelScalePerRank = _settings.ScaleFactorPerRank
		};
		Dimensioning.Create(this, pos);
	}

	private double ConvertDistanceValue(SystemOfUnits type, double value)
	{
		// Distances are held in metres and converted to feet for any system other than metric.
		return type == SystemOfUnits.Metric ? value : MathToolBox.MeterToFeet(value);
	}

	private void InsertProductForTopView(ProductPosition lp, MutablePoint2D origin, int lumLengthInPx,
		int lumWidthInPx, byte[]? bitmap = null)
	{
		// The mounting point is the room origin plus the scaled X and Y of the position. Shapes
		// are then centred on this point.
		var lphX = origin.X + ToPx(lp.Position.X, _scale);
		var lphY = origin.Y + ToPx(lp.Position.Y, _scale);

		// draw luminaires or sensors
		if (bitmap is not null)
		{
			InsertBitmapInTopView(lp, lphX, lphY, lumLengthInPx, lumWidthInPx, bitmap);
		}
		else if (lumWidthInPx == 0)
		{
			InsertRoundProductInTopView(lp, lphX, lphY, lumLengthInPx);
		}
		else
		{
			InsertRectangularProductInTopView(lp, lphX, lphY, lumLengthInPx, lumWidthInPx);
		}

		// Mounting point dots are drawn only for products without a bitmap. Sensors drawn as
		// images get no dot.
		if (_settings.DrawMountingPoints && bitmap is null)
		{
			//bitmap represents the sensor image, hence no lph
			Canvas.Childrens.Add(GfxFactory.Circle(lphX, lphY, 2, _lphBrush));
		}
	}

	private void InsertBitmapInTopView(ProductPosition lp, int lphX, int lphY, int sensorLengthInPx,
		int sensorWidthInPx, byte[] bitmap)
	{
		// The image is centred on the position, and index labels are placed left of it and half a
		// frame distance lower.
		var x = lphX - (int) (sensorWidthInPx * 0.5);
		var y = lphY - (int) (sensorLengthInPx * 0.5);
		Canvas.Childrens.Add(GfxFactory.Image(x, y, sensorWidthInPx, sensorLengthInPx, bitmap));
		if (_settings.DrawLuminaireIndices)
		{
			Canvas.Childrens.Add(GfxFactory.Text(lp.Index.ToString(), x - FrameDistance / 2,
				lphY + FrameDistance / 2, 25, _indexTextStyle));
		}
	}

	private void InsertRoundProductInTopView(ProductPosition lp, int lphX, int lphY, int lumLengthInPx)
	{
		var x = lphX - (int) (lumLengthInPx * 0.5);
		// The circle radius is half the length in pixels. The index label starts at the circle's
		// left edge.
		Canvas.Childrens.Add(GfxFactory.Circle(lphX, lphY, lumLengthInPx * 0.5, _luminaireBrush));
		if (_settings.DrawLuminaireIndices)
		{
			Canvas.Childrens.Add(GfxFactory.Text(lp.Index.ToString(), x - FrameDistance / 2,
				lphY + FrameDistance / 2, 25, _indexTextStyle));
		}
	}

	private void InsertRectangularProductInTopView(ProductPosition lp, int lphX, int lphY, int lumLengthInPx,
		int lumWidthInPx)
	{
		//strg ist für längenachse sonst für breitenachse; nur bei end-lit so
		if (!_arrangement.LuminaireRotationInDegree.Equals(90.0))
		{
			var offsetX = lphX - (int) (lumLengthInPx * 0.5);
			var offsetY = lphY - (int) (lumWidthInPx * 0.5);
			Canvas.Childrens.Add(GfxFactory.Rectangle(offsetX, offsetY, lumLengthInPx, lumWidthInPx, _luminaireBrush));
			if (_settings.DrawLuminaireIndices)
			{
				Canvas.Childrens.Add(GfxFactory.Text(lp.Index.ToString(), offsetX - FrameDistance / 2,
					lphY + FrameDistance / 2, 25, _indexTextStyle));
			}
		}
		else
		{
			int offsetX;
			var offsetY = lphY - (int) (lumLengthInPx * 0.5);
			offsetX = lphX - (int)(lumWidthInPx * 0.5);
			Canvas.Childrens.Add(GfxFactory.Rectangle(offsetX, offsetY, lumWidthInPx, lumLengthInPx, _luminaireBrush));
			if (_settings.DrawLuminaireIndices)
			{
				Canvas.Childrens.Add(GfxFactory.Text(lp.Index.ToString(), offsetX - FrameDistance / 2,
					lphY + FrameDistance / 2, 25, _indexTextStyle));
			}
		}
	}

	private void InsertProductForSideView(Point3D lph, MutablePoint2D roomOrigin, int lumLengthInPx, int lumWidthInPx, int lumHeightInPx,
		byte[]? bitmap = null)
	{
		// The sum is used as the floor line, even though the variable is named roomTop. The
		// mounting point then sits _lph scaled metres above it.
		var roomTop = roomOrigin.Y + ToPx(Room.Height, _scale);
		var lphX = roomOrigin.X + ToPx(lph.X, _scale);
		var lphY = roomTop - ToPx(_lph, _scale);
		// By default the body is drawn above the mounting point, with its lower edge on the point.
		// For direct and indirect luminaires it is centred on the point.
		var offsetY = lphY - lumHeightInPx;
		if (_isDirectAndIndirect) offsetY = lphY - (int) (lumHeightInPx * 0.5);

		if (bitmap is not null)
		{
			// Images are centred on the mounting point itself, not on offsetY.
			InsertBitmapInSideView(lphX, lphY, lumLengthInPx, lumWidthInPx, bitmap);
		}
		else if (lumWidthInPx == 0)
		{
			InsertRoundProductInSideView(lphX, offsetY, lumLengthInPx, lumHeightInPx);
		}
		else
		{
			double offsetX;

			//the same as for top view
			//strg ist für längenachse sonst für breitenachse; nur bei end-lit so
			if (!_arrangement.LuminaireRotationInDegree.Equals(90.0))
			{
				// Seen from the side, an unrotated luminaire shows its length and a rotated one
				// shows its width.
				offsetX = lphX - (int) (lumLengthInPx * 0.5);
				Canvas.Childrens.Add(
					GfxFactory.Rectangle(offsetX, offsetY, lumLengthInPx, lumHeightInPx, _luminaireBrush));
			}
			else
			{
				offsetX = lphX - (int) (lumWidthInPx * 0.5);
				Canvas.Childrens.Add(GfxFactory.Rectangle(offsetX, offsetY, lumWidthInPx, lumHeightInPx,
					_luminaireBrush));
			}
		}

		if (_settings.DrawMountingPoints && bitmap is null)
		{
			Canvas.Childrens.Add(GfxFactory.Circle(lphX, lphY, 2, _lphBrush));
		}
	}

	private void InsertBitmapInSideView(int lphX, int lphY, int sensorWidthInPx, int sensorHeightInPx, byte[] bitmap)
	{
		// The image is centred on the point given.
		var x = lphX - (int) (sensorWidthInPx * 0.5);
		var y = lphY - (int) (sensorHeightInPx * 0.5);
		Canvas.Childrens.Add(GfxFactory.Image(x, y, sensorWidthInPx, sensorHeightInPx, bitmap));
	}

	private void InsertProductForFrontView(Point3D lph, MutablePoint2D roomOrigin, int lumLengthInPx, int lumWidthInPx,
		int lumHeightInPx, byte[]? bitmap = null)
	{
		var roomTop = roomOrigin.Y + ToPx(Room.Height, _scale);
		// The position's Y coordinate becomes the horizontal page position, because the front view
		// looks along the room length.
		var lphX = roomOrigin.X + ToPx(lph.Y, _scale);
		var lphY = roomTop - ToPx(_lph, _scale);
		var offsetY = lphY - lumHeightInPx;
		if (_isDirectAndIndirect) offsetY = lphY - (int) (lumHeightInPx * 0.5);

		if (bitmap is not null)
		{
			InsertBitmapInSideView(lphX, lphY, lumLengthInPx, lumWidthInPx, bitmap);
		}
		else if (lumWidthInPx == 0)
		{
			// A round luminaire seen from the side is drawn as a rectangle of diameter by height.
			InsertRoundProductInSideView(lphX, offsetY, lumLengthInPx, lumHeightInPx);
		}
		else
		{
			InsertRectangularProductInSideView(lphX, offsetY, lumLengthInPx, lumWidthInPx, lumHeightInPx);
		}

		if (_settings.DrawMountingPoints && bitmap is null)
		{
			Canvas.Childrens.Add(GfxFactory.Circle(lphX, lphY, 2, _lphBrush));
		}
	}

	private void InsertRoundProductInSideView(int lphX, int lphY, int lumLengthInPx, int lumHeightInPx)
	{
		var offset = lphX - (int) (lumLengthInPx * 0.5);
		Canvas.Childrens.Add(GfxFactory.Rectangle(offset, lphY, lumLengthInPx, lumHeightInPx, _luminaireBrush));
	}

	private void InsertRectangularProductInSideView(int lphX, int posY, int lumLengthInPx, int lumWidthInPx,
		int lumHeightInPx)
	{
		double offsetX;
		//the same as for top view
		//strg ist für längenachse sonst für breitenachse; nur bei end-lit so
		if (!_arrangement.LuminaireRotationInDegree.Equals(90.0))
		{
			offsetX = lphX - (int) (lumWidthInPx * 0.5);
			Canvas.Childrens.Add(GfxFactory.Rectangle(offsetX, posY, lumWidthInPx, lumHeightInPx, _luminaireBrush));
		}
		else
		{
			offsetX = lphX - (int) (lumLengthInPx * 0.5);
			Canvas.Childrens.Add(GfxFactory.Rectangle(offsetX, posY, lumLengthInPx, lumHeightInPx, _luminaireBrush));
		}
	}

	private void InsertVerticalAxisDescription(RectangleShape rect, int xOffset)
	{
		// The text starts left of the room by the measured label width, and its box is centred on
		// the room's top edge.
		var x = rect.Left - xOffset;
		var y = rect.Top - _axisDescriptionHeight / 2.0;
		var style = new TextStyle(_labelTextStyle)
		{
			Background = LandenoColors.Transparent
		};
		Canvas.Childrens.Add(GfxFactory.Text(_settings.VerticalAxisText, x, y,
			20, style));
	}

	private void InsertHorizontalAxisDescription(RectangleShape rect, int offset)
	{
		// Left + Right and Top + Bottom give the lower right corner. The offset is split by
		// integer division, 4 for x and 2 for y.
		var x = rect.Left + rect.Right + offset / 4;
		var y = rect.Top + rect.Bottom + offset / 2;
		var style = new TextStyle(_labelTextStyle)
		{
			Background = LandenoColors.Transparent
		};
		Canvas.Childrens.Add(GfxFactory.Text(_settings.HorizontalAxisText, x, y,
			20, style));
	}

	private int ToPx(double value, double scale)
	{
		// All metre-to-pixel conversions go through here, so one scale keeps every shape and
		// dimension consistent.
		return (value * scale).ToInt();
	}
}
