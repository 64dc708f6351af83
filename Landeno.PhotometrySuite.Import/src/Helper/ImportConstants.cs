/*
 * Shared character arrays for trimming and splitting text tokens during import.
 */
namespace Landeno.PhotometrySuite.Import.Helper;

static class ImportConstants
{
    public static readonly char[] TinyTrimCharacter = new[] { ',', ' ' };

    public static readonly char[] TrimCharacter = new[] { '"', '\t', ' ' };

    public static readonly char[] SplitCharacter = new[] { ' ', '\t', ',', '\n', '\r' };
}
