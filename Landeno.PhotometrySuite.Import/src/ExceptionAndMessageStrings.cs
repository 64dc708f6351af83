/*
 * Holds fixed English message texts for import errors, each exposed as an expression-bodied
 * property that returns a string literal; the texts cover zero luminaire flux, C- and g-angle
 * lists, intensity lists, IES absolute photometry and symmetry rules, and generic LDT, IES and
 * parser read failures.
 */
namespace Landeno.PhotometrySuite.Import;

internal static class ExceptionAndMessageStrings
{
    public static string LuminaireFluxIsZeroString => "Luminaire luminous flux should not be 0 lm";

    public static string CAnglesIssueString => "C-Step or list of C-angles violates the file format";

    public static string GAnglesIssueString => "g-Step or list of g-angles violates the file format";

    public static string IntensitiesIssueString => "List of intensity values is not correct";

    public static string AbsIndicatorIesString => "In case of IES absolute photometry FluxPerLamp must be -1";

    public static string VSymmetryIesString => "IES file defines type B but vertical angles listed like type C";

    public static string HStartValueString => "In case of IES type C the first horizontal angle must be 0";

    public static string LdtParserIssueString => "LDT file content could not be read";

    public static string IesParserIssueString => "IES file content could not be read";

    public static string ParserIssueString => "File content could not be read";
}
