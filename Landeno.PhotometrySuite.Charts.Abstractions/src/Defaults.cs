/*
 * Holds the fixed English texts that the charts report and print, and the pictograms of the
 * emergency spacing tables as encoded image bytes. Every member is an expression-bodied static
 * property, so its body runs again on each read. The messages are plain sentences, while the
 * emergency table texts are format strings whose numbered placeholders are filled by the caller.
 * The four pictogram properties all return the same bytes from BlankPng.
 */
namespace Landeno.PhotometrySuite.Charts.Abstractions;

/// <summary>
/// The texts the charts report and print, and the pictograms of the emergency spacing tables. The
/// pictograms are blank placeholders (a 1x1 transparent PNG each): the pictures are not in this tree.
/// </summary>
public static class Defaults
{
    /// <summary>
    /// These messages contain no placeholders, so they can be shown as they are without formatting.
    /// </summary>
    public static string LampFluxIsZero => "The lamp flux is zero.";
    public static string LuminaireFluxIsZero => "The luminaire flux is zero.";
    public static string SymmetryIsMissing => "The symmetry of the light distribution is missing.";
    public static string LightDistributionIsIndirectOnly => "The light distribution is indirect only.";
    public static string PolarLdcChartRenderIssue => "The polar light distribution chart cannot be rendered.";
    public static string CartesianLdcChartRenderIssue => "The cartesian light distribution chart cannot be rendered.";
    public static string LuminanceChartRenderIssue => "The luminance chart cannot be rendered.";
    public static string UgrTableChartRenderIssue => "The UGR table cannot be rendered.";
    public static string ConeChartRenderIssue => "The cone diagram cannot be rendered.";
    public static string IsoluxChartRenderIssue => "The isolux chart cannot be rendered.";
    public static string EmergencySpacingTableRenderIssue => "The emergency spacing table cannot be rendered.";
    public static string AtLeastOneBeamAngle180OrAbove => "At least one beam angle is 180° or above.";

    /// <summary>{0}: escape route or anti-panic area.</summary>
    public static string EmergencySpacingTableHeader => "Spacing table for {0}";
    public static string EmergencySpacingTableEscapeRoute => "escape routes";
    public static string EmergencySpacingTableAntiPanicField => "anti-panic areas";
    /// <summary>{0}: escape route or anti-panic area; {1}: minimum illuminance in lx.</summary>
    public static string EmergencySpacingEscapeRoutesCenter => "Minimum illuminance on the centre line of {0}: {1} lx";
    /// <summary>{0}: maintenance factor.</summary>
    public static string EmergencySpacingMaintenanceFactor => "Maintenance factor: {0}";
    public static string MountingHeight => "Mounting height";

    /// <summary>
    /// The bytes are built on every read, so each call returns a new array, and a caller that
    /// changes one cannot alter what later reads or the other pictograms return.
    /// </summary>
    public static byte[] VerticalToWall => BlankPng();
    public static byte[] VerticalToLuminaire => BlankPng();
    public static byte[] HorizontalToLuminaire => BlankPng();
    public static byte[] HorizontalToWall => BlankPng();

    private static byte[] BlankPng()
    {
        // The collection expression creates a fresh byte array on each call rather than handing
        // out one shared array.
        return
        [
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
            0x89, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x44, 0x41, 0x54, 0x78, 0xDA, 0x63, 0xF8, 0xFF, 0xFF, 0x3F,
            0x03, 0x00, 0x08, 0xFC, 0x02, 0xFE, 0x78, 0xC4, 0xB2, 0xB0, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45,
            0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82
        ];
    }
}
