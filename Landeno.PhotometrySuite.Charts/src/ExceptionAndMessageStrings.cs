/*
 * Gives the chart code static, read-only access to message texts for calculation preconditions and
 * for rendering failures of each chart and table type. Each property is expression-bodied, so
 * every read goes straight through to the matching member of Defaults and nothing is cached here.
 */
using Landeno.PhotometrySuite.Charts.Abstractions;

namespace Landeno.PhotometrySuite.Charts;

internal static class ExceptionAndMessageStrings
{
    public static string LampFluxIsZeroString => Defaults.LampFluxIsZero;
    public static string LuminaireFluxIsZeroString => Defaults.LuminaireFluxIsZero;
    public static string SymmetryIsMissingString => Defaults.SymmetryIsMissing;
    public static string LightDistributionIsIndirectOnlyString => Defaults.LightDistributionIsIndirectOnly;
    public static string PolarLdcChartRenderIssueString => Defaults.PolarLdcChartRenderIssue;
    public static string CartesianLdcChartRenderIssueString => Defaults.CartesianLdcChartRenderIssue;
    public static string LuminanceChartRenderIssueString => Defaults.LuminanceChartRenderIssue;
    public static string UgrTableChartRenderIssueString => Defaults.UgrTableChartRenderIssue;
    public static string ConeChartRenderIssueString => Defaults.ConeChartRenderIssue;
    public static string IsoluxChartRenderIssueString => Defaults.IsoluxChartRenderIssue;
    public static string EmergencySpacingTableRenderIssueString => Defaults.EmergencySpacingTableRenderIssue;
    /// <summary>
    /// Unlike the properties above, this name has no String suffix.
    /// </summary>
    public static string AtLeastOneBeamAngle180OrAbove => Defaults.AtLeastOneBeamAngle180OrAbove;
}
