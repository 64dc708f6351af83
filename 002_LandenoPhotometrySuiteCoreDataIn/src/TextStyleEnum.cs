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
    }

    /// <summary>
    /// Font types.
    /// </summary>
    public enum FontType
    {
        Normal = 0,
        Italic = 1,
    }

    /// <summary>
    /// Font weights.
    /// </summary>
    public enum FontWeight
    {
        Normal = 0,
        Bold = 1,
    }

    /// <summary>
    /// Systems of units.
    /// </summary>
    public enum SystemOfUnits
    {
        Metric = 0,
        Imperial = 1,
    }

    /// <summary>
    /// Text alignment.
    /// </summary>
    public enum TextAlignment
    {
        Left = 0,
        Right = 1,
        Center = 2,
    }

    /// <summary>
    /// Vertical positions.
    /// </summary>
    public enum VerticalTextAlignment
    {
        Top = 0,
        Bottom = 1,
        Center = 2,
    }

    public enum LdcType
    {
        Standard = 0,
        Direct = 1,
        Indirect = 2,
        DirectIndirect = 3,
    }
}
