namespace Landeno.PhotometrySuite.Gfx.Xaml;

/// <summary>
/// Makes a text safe inside a quoted XAML attribute.
/// </summary>
internal static class XmlTextEncoder
{
    public static string Encode(string text)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;

        var builder = new StringBuilder(text.Length);
        // XAML reads a value that starts with '{' as a markup extension; "{}" marks it as literal.
        if (text[0] == '{') builder.Append("{}");
        foreach (var c in text)
        {
            switch (c)
            {
                case '&': builder.Append("&amp;"); break;
                case '<': builder.Append("&lt;"); break;
                case '>': builder.Append("&gt;"); break;
                case '\'': builder.Append("&apos;"); break;
                case '"': builder.Append("&quot;"); break;
                default: builder.Append(c); break;
            }
        }
        return builder.ToString();
    }
}
