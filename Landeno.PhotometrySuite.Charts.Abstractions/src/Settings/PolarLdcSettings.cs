using Landeno.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the polar chart; as IPolarLdcSettings they serve the old chart entry, whose
/// callers give the cross line colour as an SKColorWrapper.
/// </summary>
public class PolarLdcSettings : LdcSettings, IPolarLdcSettings
{
    public LandenoColor CrossLineColor { get; set; } = LandenoColors.Gray;
    public double CrossLineWidth { get; set; } = 1;
    public bool ShowCrossLine { get; set; } = true;

    /// <summary>
    /// The angle between two rays of the coordinate system and two angle labels, in degrees.
    /// </summary>
    public double GammaStepSize { get; set; } = 30;

    /// <summary>
    /// Set by the old entry's callers; the charts draw the same either way.
    /// </summary>
    public bool ShowEfficacy { get; set; }

    /// <summary>
    /// Set by the old entry's callers; the charts draw the same either way.
    /// </summary>
    public bool DoAutoscaleFontSizeAndLineThickness { get; set; }

    SKColorWrapper IPolarLdcSettings.CrossLineColor
    {
        get => new((SKColor)CrossLineColor);
        set => CrossLineColor = new LandenoColor((SKColor)value);
    }
}
