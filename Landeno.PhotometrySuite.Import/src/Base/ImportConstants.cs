/*
 * Shared character sets used to trim quoted or padded tokens and to split lines into fields.
 */
namespace Landeno.PhotometrySuite.Import.Base;

internal static class ImportConstants 
{
    public static readonly char[] TinyTrimCharacter = [',', ' '];
    public static readonly char[] TrimCharacter = ['"', '\t', ' '];
    public static readonly char[] SplitCharacter = [' ', '\t', ',', '\n', '\r'];
}
