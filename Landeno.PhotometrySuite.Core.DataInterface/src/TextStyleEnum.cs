using System;

namespace Landeno.PhotometrySuite.Core.DataInterface
{
    /// <summary>
    /// These values are flags and can be combined, for example Right | VerticalTop = 10. No member
    /// has the value zero.
    /// </summary>
    [Flags]
    public enum BoxOrigin
    {
        Left = 1,
        Right = 2,
        Center = 4,
        VerticalTop = 8,
        // Names the chart code uses: Top is VerticalTop, Bottom is its own flag; a name without
        // Top or Bottom is centred vertically.
        Top = VerticalTop,
        Bottom = 16,
        TopLeft = Top | Left,
        TopRight = Top | Right,
        TopCenter = Top | Center,
        BottomLeft = Bottom | Left,
        BottomRight = Bottom | Right,
        BottomCenter = Bottom | Center,
        CenterLeft = Left,
        CenterRight = Right,
        CenterCenter = Center,
        MiddleCenter = Center,
        MiddleRight = Right,
        CenterOrigin = Center,
        TopLeftCorner = TopLeft,
        BoLeftTop = TopLeft,
        BoRightTop = TopRight,
        BoLeftBottom = BottomLeft,
        CenterTop = TopCenter,
        RightTop = TopRight,
        LeftMiddle = Left,
        RightMiddle = Right,
        topleft = TopLeft,
    }

    /// <summary>
    /// Sides can be combined, and Left | Right | Top | Bottom = 15 draws a full frame. None must
    /// stay 0.
    /// </summary>
    [Flags]
    public enum DrawCellFrame
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        LeftBottom = Left | Bottom,
        BottomRight = Bottom | Right,
        LeftBottomRight = Left | Bottom | Right,
        TopLeftBottom = Top | Left | Bottom,
        TopBottomRight = Top | Bottom | Right,
        // Cells inside a table column: the left line only, the next cell draws the line between.
        TopLeftNone = Left,
        Full = Left | Right | Top | Bottom,
    }

    /// <summary>
    /// Font types.
    /// </summary>
    public enum FontType
    {
        Normal = 0,
        Italic = 1,
        Regular = Normal,
        RegularText = Normal,
        TrueType = Normal,
        Primary = Normal,
        Default = Normal,
        Arial = Normal,
    }

    /// <summary>
    /// Font weights.
    /// </summary>
    public enum FontWeight
    {
        Normal = 0,
        Bold = 1,
        Regular = Normal,
        FwNormal = Normal,
        Undefined = Normal,
    }

    /// <summary>
    /// Systems of units.
    /// </summary>
    public enum SystemOfUnits
    {
        Metric = 0,
        Imperial = 1,
        // Illuminance in lux goes with metric lengths.
        Lux = Metric,
    }

    /// <summary>
    /// Text alignment.
    /// </summary>
    public enum TextAlignment
    {
        Left = 0,
        Right = 1,
        Center = 2,
        TaLeft = Left,
        TaRight = Right,
        Middle = Center,
        center = Center,
        Start = Left,
        End = Right,
    }

    /// <summary>
    /// Vertical positions.
    /// </summary>
    public enum VerticalTextAlignment
    {
        Top = 0,
        Bottom = 1,
        Center = 2,
        Middle = Center,
    }

    public enum LdcType
    {
        Standard = 0,
        Direct = 1,
        Indirect = 2,
        DirectIndirect = 3,
        // Set by a chart to take the type from the distribution (IntegratedFluxes.LdcType).
        Undefined = -1,
        // Names the chart and analytics code uses for the same types: the direct half space is
        // drawn from gamma 0° (Up in the polar chart), the indirect one from gamma 180°.
        Downwards = Direct,
        Up = Direct,
        DirectHalfSpace = Direct,
        TypeC = Direct,
        Rotationssymmetrisch = Direct,
        Upwards = Indirect,
        Down = Indirect,
        IndirectOnly = Indirect,
        IndirectProfile = Indirect,
        IndirectHalspSpace = Indirect,
        Both = DirectIndirect,
        BothHalfSpaces = DirectIndirect,
        // For beam, field and maximum searches: the whole table as measured.
        Absolute = Standard,
        Theoretical = Standard,
    }
}
