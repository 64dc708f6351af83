namespace System.Collections.Generic;

/// <summary>
/// Lets a dictionary entry be taken apart into key and value in a foreach, as newer frameworks
/// do (ExcelFactory); net48 lacks it.
/// </summary>
internal static class KeyValuePairDeconstruction
{
    public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
    {
        key = pair.Key;
        value = pair.Value;
    }
}
