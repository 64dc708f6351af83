using System.Globalization;

namespace UnifiedLuminaireDataTools.Extensions;

/// <summary>
/// Sizes of ULD strings: a 32-bit character count, then two bytes per character.
/// </summary>
public static class StringExtensions
{
    public static int SizeOfUldString(this string? value) => 4 + 2 * (value?.Length ?? 0);
}

public static class DoubleExtensions
{
    private const double Epsilon = 1e-9;

    public static bool ApproxZero(this double value) => Math.Abs(value) < Epsilon;

    /// <summary>
    /// A missing value counts as zero.
    /// </summary>
    public static bool ApproxZero(this double? value) => value is not { } v || v.ApproxZero();
}

public static class ArrayExtensions
{
    public static T[] CreateCopy<T>(this T[] source) => (T[])source.Clone();
}

public static class PrimitiveConverterExtensions
{
    public static string ToString(this double value) => value.ToString(CultureInfo.InvariantCulture);
}
