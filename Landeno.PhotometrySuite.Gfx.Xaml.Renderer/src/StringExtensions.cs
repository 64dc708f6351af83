namespace Landeno.PhotometrySuite.Gfx.Xaml;

/// <summary>
/// The text encoding the renderer calls as content.Encode(): XmlTextEncoder's, for quoted XAML attributes.
/// </summary>
internal static class StringExtensions
{
    internal static string Encode(this string text)
    {
        return XmlTextEncoder.Encode(text);
    }
}
