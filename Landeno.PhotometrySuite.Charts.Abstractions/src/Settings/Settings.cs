/*
 * Settings shared by every chart. The defaults are a 600 by 600 pixel canvas, a black frame of
 * width 1 on white, grey coordinate lines, black Tahoma text at 8, 10, 12 and 14 pt, and a visible
 * legend. All values can be set after construction.
 */
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// What every chart takes: canvas size and unit, frame, coordinate system lines, fonts and legend.
/// Font sizes are in points.
/// </summary>
public class Settings
{
    public CanvasSize Dimensions { get; set; } = new(600, 600);
    public RenderingUnit Unit { get; set; } = RenderingUnit.Pixel;
    public bool DrawFrame { get; set; } = true;
    public LandenoColor FrameColor { get; set; } = LandenoColors.Black;
    public LandenoColor FrameFillColor { get; set; } = LandenoColors.White;
    public double FrameWidth { get; set; } = 1;
    public double CoordSysWidth { get; set; } = 1;
    public LandenoColor CoordSysColor { get; set; } = LandenoColors.Gray;
    /// <summary>
    /// A plain font name; nothing here checks that the font exists.
    /// </summary>
    public string FontName { get; set; } = "Tahoma";
    public LandenoColor FontColor { get; set; } = LandenoColors.Black;
    public double FontSizeNormalInPt { get; set; } = 10;
    public double FontSizeHugeInPt { get; set; } = 14;
    public double FontSizeSmallInPt { get; set; } = 8;
    public double FontSizeProductDescriptionInPt { get; set; } = 12;
    public bool ShowLegend { get; set; } = true;
}
