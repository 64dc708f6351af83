/*
 * Cone-chart options on top of the shared chart Settings, all with defaults, so a new instance is
 * complete without further setup. The layer order, the per-plane line styles and the column texts
 * are plain lists and strings that callers can replace.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the cone diagram: the planes whose beam angles make the cones, the height
/// (in m, or ft for imperial units) divided into StepCount steps, and the texts of the columns.
/// </summary>
public class ConeChartSettings : Settings
{
    public double OtherFlux { get; set; }
    public double Height { get; set; } = 5;
    /// <summary>
    /// With the defaults, a height of 5 split into 5 steps gives steps of 5 / 5 = 1.
    /// </summary>
    public int StepCount { get; set; } = 5;
    public SystemOfUnits UnitSystem { get; set; } = SystemOfUnits.Metric;

    /// <summary>
    /// The list order is the layer order, and each of the five layer types appears once by default.
    /// </summary>
    public List<LayerType> Layerorder { get; set; } = [LayerType.CoordinateSystem, LayerType.Curves, LayerType.OffsetAndDiameterValues, LayerType.Legend, LayerType.Frame];

    /// <summary>
    /// Two planes by default: 0 in red with a light red second colour and a solid line, and 90 in
    /// blue with a transparent second colour and a dashed line.
    /// </summary>
    public List<PathSettings> PlaneConfiguration { get; set; } =
    [
        new PathSettings(0, 1, LandenoColors.Red, new LandenoColor(255, 200, 200), new DashStyle(1, 0), LineType.Solid),
        new PathSettings(90, 1, LandenoColors.Blue, LandenoColors.Transparent, new DashStyle(8, 4), LineType.Dashed)
    ];

    public ConeColumnDescriptionAlignment ColumnDescriptionAlignment { get; set; } = ConeColumnDescriptionAlignment.DefaultAlign;
    public ConeIlluminanceAlignment IlluminanceAlignment { get; set; } = ConeIlluminanceAlignment.InValueColumn;
    public bool ShowPlaneLegend { get; set; } = true;
    public bool ShowHeightValues { get; set; } = true;
    public bool ShowDiameterValues { get; set; } = true;
    public bool ShowDiameterValuesInBold { get; set; }
    public bool ShowIlluminanceValuesInBold { get; set; }
    /// <summary>
    /// The column labels are plain strings, so they can be replaced, for example with translated
    /// text.
    /// </summary>
    public string TextForBeamAngle { get; set; } = "Beam angle";
    public string TextForConeDiameter { get; set; } = "D";
    public string TextForHeightDistance { get; set; } = "h";
    public string TextForIlluminance { get; set; } = "E";
    public bool UseArticleNumberInHeader { get; set; }
    /// <summary>
    /// Null by default.
    /// </summary>
    public string UserDefinedHeader { get; set; }
}
