/*
 * Converts a FlowDocument's whole content to and from a string for an Xceed toolkit rich text
 * control. In both directions it goes through a memory stream in RTF format and treats the bytes
 * as UTF-8 text.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit;

namespace StandardOfflinePlugin.Behavior
{
  internal class Utf8XamlFormatter : ITextFormatter
  {
    public string GetText(FlowDocument document)
    {
      TextRange range = new TextRange(document.ContentStart, document.ContentEnd);

      using (MemoryStream stream = new MemoryStream())
      {
        range.Save(stream, DataFormats.Rtf);
        return Encoding.UTF8.GetString(stream.ToArray());
      }
    }

    public void SetText(FlowDocument document, string text)
    {
      try
      {
        // A null or empty string clears all blocks instead of loading, since there is nothing to
        // parse.
        if (string.IsNullOrEmpty(text))
        {
          document.Blocks.Clear();
        }
        else
        {
          TextRange range = new TextRange(document.ContentStart, document.ContentEnd);

          using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
          {
            range.Load(stream, DataFormats.Rtf);
          }
        }
      }
      catch
      {
        // Any failure while clearing or loading surfaces as this single exception type, without
        // the original exception attached.
        throw new InvalidDataException("Data provided is not in the correct Xaml format.");
      }
    }
  }
}
