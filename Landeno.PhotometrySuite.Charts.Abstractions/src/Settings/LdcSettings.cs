using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the light distribution charts. The planes default to C0/C180 (red, solid) and
/// C90/C270 (blue, dashed); Layerorder must hold five layers.
/// </summary>
public class LdcSettings : Settings
{
    /// <summary>
    /// A flux in lm that absolute intensities are scaled to; 0 keeps the data's own flux.
    /// </summary>
    public double OtherFlux { get; set; }

    /// <summary>
    /// Undefined takes the type from the distribution.
    /// </summary>
    public LdcType LdcType { get; set; } = LdcType.Undefined;

    public List<LayerType> Layerorder { get; set; } = [LayerType.Coordsys, LayerType.Curves, LayerType.Angles, LayerType.Legend, LayerType.Frame];

    public List<PathSettings> PlaneConfiguration { get; set; } =
    [
        new PathSettings(0, 2, LandenoColors.Red, LandenoColors.Transparent, new DashStyle(1, 0), LineType.Solid),
        new PathSettings(90, 2, LandenoColors.Blue, LandenoColors.Transparent, new DashStyle(8, 4), LineType.Dashed)
    ];

    public bool ShowPlaneIMax { get; set; }
    public bool ShowIntensities { get; set; } = true;
    public bool ShowIntensitiesInBold { get; set; }
    public bool ShowAngles { get; set; } = true;
    public bool ShowEfficiency { get; set; } = true;
    public bool ShowValueUnit { get; set; } = true;
    public bool ShowPlanesLegend { get; set; } = true;
    public bool UseArticleNumberInHeader { get; set; }
    public string UserDefinedHeader { get; set; }
    public bool DoCreateEmptyChartWhenLuminaireFluxIsZero { get; set; }

    /// <summary>
    /// An intensity that sets the scale in place of the data's maximum; 0 scales to the data.
    /// </summary>
    public double OtherIMaxForScale { get; set; }
}
