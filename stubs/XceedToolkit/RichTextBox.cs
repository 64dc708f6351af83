// Stands in for Xceed.Wpf.Toolkit's RichTextBox as StandardOfflinePlugin's views use it: a WPF rich text box whose
// document is bound as text (Text), converted by its TextFormatter (StandardOfflinePlugin's Utf8XamlFormatter for RTF).
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(RichTextBox), new FrameworkPropertyMetadata(string.Empty, OnTextChanged));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ITextFormatter TextFormatter { get; set; }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (RichTextBox)d;
            box.TextFormatter?.SetText(box.Document, (string)e.NewValue);
        }
    }
}
