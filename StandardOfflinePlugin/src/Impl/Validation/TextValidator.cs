/*
 * Classifies text as RTF, HTML or plain text by its exact opening characters, and wraps plain text
 * in a minimal HTML page.
 */
using System;

namespace StandardOfflinePlugin.Impl.Validation
{
  public class TextValidator
  {
    public enum TextType
    {
      Html,
      Richtext,
      Plaintext
    }

    public TextValidator.TextType DetectTextType(string text)
    {
      // RTF is checked before HTML; anything matching neither is Plaintext.
      if (IsTextRtf(text))
        return TextType.Richtext;
      return this.IsTextHtml(text) ? TextType.Html : TextType.Plaintext;
    }

    internal bool StartsTextWithToken(string text, string token)
    {
      if (text == null || token == null)
        return false;
      // Null text or token gives false. The comparison is case-sensitive, so "<HTML><head>" counts
      // as plain text.
      return text.Length >= token.Length && text.Substring(0, token.Length) == token;
    }

    public bool IsTextRtf(string text)
    {
      return StartsTextWithToken(text, "{\\rtf1");
    }

    public bool IsTextHtml(string text)
    {
      return StartsTextWithToken(text, "<html><head>");
    }

    public string ConvertTextToHtml(string text)
    {
      // Only "\n" becomes "<br>". A "\r" from "\r\n" and every other character are inserted
      // unchanged, and a null text throws.
      return "<html> <head>     <meta charset='utf-8'/> </head> <body style='font-family: " + StandardOfflinePlugin.Controller.ControllerLocator.ConfigurationController.Font.Name + ";background-color: white;color: black;'>" + text.Replace("\n", "<br>") + " </body></html>";
    }
  }
}
