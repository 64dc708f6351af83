/*
 * Exposes the chart error and message texts from Defaults through named read-only properties. Each
 * property is expression-bodied, so it reads Defaults afresh on every access and caches nothing.
 * The exception-throwing code, such as the spacing table's validation, uses these names instead of
 * touching Defaults directly. Callers receive whatever text Defaults currently provides.
 */
using Landeno.PhotometrySuite.Charts.DataImpl;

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
    public static string AtLeastOneBeamAngle180OrAbove => Defaults.AtLeastOneBeamAngle180OrAbove;
}
