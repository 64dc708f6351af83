/*
 * Escapes text for XML by replacing each of a fixed set of characters with an entity string. The
 * constructor fills a char-to-entity table once. Purge then walks the input in one pass, copying
 * unmapped runs verbatim and substituting the table entry for each mapped character. Characters
 * outside the table pass through unchanged, including the apostrophe, control characters, 160 and
 * everything above 255.
 */
using System.Text;

namespace Landeno.IESTM33.Parsing;

/// <summary>
/// Provides character conversion to make photometric files xml-compatible
/// </summary>
public class CharacterConverter
{
    /// <summary>
    /// Keyed by a single UTF-16 char, so each source character maps to exactly one replacement.
    /// Dictionary.Add throws ArgumentException on a repeated key, so adding a character already
    /// present makes the constructor fail.
    /// </summary>
    private readonly Dictionary<char, string> _characterMapping = [];

    #region Constructors

    /// <summary>
    /// Builds the table once per instance, and Purge never modifies it afterwards. Each lookup is
    /// by key, so the order of the Add calls below has no effect on Purge's output.
    /// </summary>
    public CharacterConverter()
    {
        // Ampersand, quote and angle brackets are escaped first, followed by the Latin-1 range
        // 161 to 255, each mapped to its named entity.
        _characterMapping.Add((char)0x26, "&amp;");
        _characterMapping.Add((char)0x22, "&quot;");
        _characterMapping.Add((char)0x3E, "&gt;");
        _characterMapping.Add((char)0x3C, "&lt;");
        _characterMapping.Add((char)161, "&iexcl;");
        _characterMapping.Add((char)162, "&cent;");
        _characterMapping.Add((char)163, "&pound;");
        _characterMapping.Add((char)164, "&curren;");
        _characterMapping.Add((char)165, "&yen;");
        _characterMapping.Add((char)166, "&brvbar;");
        _characterMapping.Add((char)167, "&sect;");
        _characterMapping.Add((char)168, "&uml;");
        _characterMapping.Add((char)169, "&copy;");
        _characterMapping.Add((char)170, "&ordf;");
        _characterMapping.Add((char)171, "&laquo;");
        _characterMapping.Add((char)172, "&not;");
        _characterMapping.Add((char)173, "&shy;");
        _characterMapping.Add((char)174, "&reg;");
        _characterMapping.Add((char)175, "&macr;");
        _characterMapping.Add((char)176, "&deg;");
        _characterMapping.Add((char)177, "&plusmn;");
        _characterMapping.Add((char)178, "&sup2;");
        _characterMapping.Add((char)179, "&sup3;");
        _characterMapping.Add((char)180, "&acute;");
        // 0x00B5 is 181 written in hex, so together with its neighbours the table covers every
        // value from 161 to 255 without a gap.
        _characterMapping.Add((char)0x00B5, "&micro;");
        _characterMapping.Add((char)182, "&para;");
        _characterMapping.Add((char)183, "&middot;");
        _characterMapping.Add((char)184, "&cedil;");
        _characterMapping.Add((char)185, "&sup1;");
        _characterMapping.Add((char)186, "&ordm;");
        _characterMapping.Add((char)187, "&raquo;");
        _characterMapping.Add((char)188, "&frac14;");
        _characterMapping.Add((char)189, "&frac12;");
        _characterMapping.Add((char)190, "&frac34;");
        _characterMapping.Add((char)191, "&iquest;");
        _characterMapping.Add((char)192, "&Agrave;");
        _characterMapping.Add((char)193, "&Aacute;");
        _characterMapping.Add((char)194, "&Acirc;");
        _characterMapping.Add((char)195, "&Atilde;");
        _characterMapping.Add((char)196, "&Auml;");
        _characterMapping.Add((char)197, "&Aring;");
        _characterMapping.Add((char)198, "&AElig;");
        _characterMapping.Add((char)199, "&Ccedil;");
        _characterMapping.Add((char)200, "&Egrave;");
        _characterMapping.Add((char)201, "&Eacute;");
        _characterMapping.Add((char)202, "&Ecirc;");
        _characterMapping.Add((char)203, "&Euml;");
        _characterMapping.Add((char)204, "&Igrave;");
        _characterMapping.Add((char)205, "&Iacute;");
        _characterMapping.Add((char)206, "&Icirc;");
        _characterMapping.Add((char)207, "&Iuml;");
        _characterMapping.Add((char)208, "&ETH;");
        _characterMapping.Add((char)209, "&Ntilde;");
        _characterMapping.Add((char)210, "&Ograve;");
        _characterMapping.Add((char)211, "&Oacute;");
        _characterMapping.Add((char)212, "&Ocirc;");
        _characterMapping.Add((char)213, "&Otilde;");
        _characterMapping.Add((char)214, "&Ouml;");
        _characterMapping.Add((char)215, "&times;");
        _characterMapping.Add((char)216, "&Oslash;");
        _characterMapping.Add((char)217, "&Ugrave;");
        _characterMapping.Add((char)218, "&Uacute;");
        _characterMapping.Add((char)219, "&Ucirc;");
        _characterMapping.Add((char)220, "&Uuml;");
        _characterMapping.Add((char)221, "&Yacute;");
        _characterMapping.Add((char)222, "&THORN;");
        _characterMapping.Add((char)223, "&szlig;");
        _characterMapping.Add((char)224, "&agrave;");
        _characterMapping.Add((char)225, "&aacute;");
        _characterMapping.Add((char)226, "&acirc;");
        _characterMapping.Add((char)227, "&atilde;");
        _characterMapping.Add((char)228, "&auml;");
        _characterMapping.Add((char)229, "&aring;");
        _characterMapping.Add((char)230, "&aelig;");
        _characterMapping.Add((char)231, "&ccedil;");
        _characterMapping.Add((char)232, "&egrave;");
        _characterMapping.Add((char)233, "&eacute;");
        _characterMapping.Add((char)234, "&ecirc;");
        _characterMapping.Add((char)235, "&euml;");
        _characterMapping.Add((char)236, "&igrave;");
        _characterMapping.Add((char)237, "&iacute;");
        _characterMapping.Add((char)238, "&icirc;");
        _characterMapping.Add((char)239, "&iuml;");
        _characterMapping.Add((char)240, "&eth;");
        _characterMapping.Add((char)241, "&ntilde;");
        _characterMapping.Add((char)242, "&ograve;");
        _characterMapping.Add((char)243, "&oacute;");
        _characterMapping.Add((char)244, "&ocirc;");
        _characterMapping.Add((char)245, "&otilde;");
        _characterMapping.Add((char)246, "&ouml;");
        _characterMapping.Add((char)247, "&divide;");
        _characterMapping.Add((char)248, "&oslash;");
        _characterMapping.Add((char)249, "&ugrave;");
        _characterMapping.Add((char)250, "&uacute;");
        _characterMapping.Add((char)251, "&ucirc;");
        _characterMapping.Add((char)252, "&uuml;");
        _characterMapping.Add((char)253, "&yacute;");
        _characterMapping.Add((char)254, "&thorn;");
        _characterMapping.Add((char)255, "&yuml;");
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Purges the input text of unwanted characters, to make it comply with xml format
    /// </summary>
    /// <param name="text">Text in ASC format</param>
    public string Purge(string text)
    {
        // Copies unmapped text in runs rather than char by char; startIndex marks where the
        // pending unmapped run begins. Example: "a<b" appends "a", then "&lt;", moves startIndex
        // to 2, and the final append adds "b", giving "a&lt;b".
        var builder = new StringBuilder();
        var startIndex = 0;
        // A null text throws NullReferenceException on text.Length. An empty text skips the loop,
        // and the final Substring(0) yields an empty result.
        for (var i = 0; i < text.Length; i++)
        {
            var c = text[i];
            // Every key is at or below 255, so each half of a surrogate pair and any other
            // character above that is never matched and stays in the pending run.
            if (_characterMapping.ContainsKey(c))
            {
                // When two mapped characters are adjacent, i equals startIndex and this appends an
                // empty string; for example "<>" yields "&lt;&gt;" with nothing between.
                builder.Append(text.Substring(startIndex, i - startIndex));
                builder.Append(_characterMapping[c]);
                // Moves past the mapped character itself so it is not also copied as part of the
                // next unmapped run.
                startIndex = i + 1;
            }
        }
        // Appends the trailing unmapped run. If the text ends with a mapped character, startIndex
        // equals text.Length and Substring returns an empty string rather than throwing.
        builder.Append(text.Substring(startIndex));
        return builder.ToString();
    }

    #endregion
}
