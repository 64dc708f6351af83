// Stands in for Xceed.Wpf.Toolkit's ITextFormatter, which StandardOfflinePlugin's Utf8XamlFormatter implements:
// converts between a FlowDocument and its text.
using System.Windows.Documents;

namespace Xceed.Wpf.Toolkit
{
    public interface ITextFormatter
    {
        string GetText(FlowDocument document);

        void SetText(FlowDocument document, string text);
    }
}
