// Stands in for Xceed.Wpf.Toolkit's IntegerUpDown as Landeno.PhotometryExport.Gui uses it (xmlns
// http://schemas.xceed.com/wpf/xaml/toolkit, nullable Value): a plain WPF text box with up and
// down buttons; a cleared or unreadable text gives a null Value.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Keeps a nullable int Value and a text box in step: the buttons step Value by one from 0 when
    /// null, leaving the box parses its text, and each change rewrites it; unlike Xceed's control,
    /// there is no Minimum, Maximum or Increment.
    /// </summary>
    public class IntegerUpDown : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        private readonly TextBox _text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        public IntegerUpDown()
        {
            var up = new RepeatButton { Content = "▲", FontSize = 6 };
            var down = new RepeatButton { Content = "▼", FontSize = 6 };
            up.Click += (s, e) => Value = (Value ?? 0) + 1;
            down.Click += (s, e) => Value = (Value ?? 0) - 1;
            _text.LostFocus += (s, e) => Value = int.TryParse(_text.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var value) ? value : (int?)null;

            var buttons = new UniformGrid { Rows = 2, Columns = 1 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(_text);
            Content = panel;
        }

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (IntegerUpDown)d;
            upDown._text.Text = upDown.Value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
