/*
 * Adds an attached string property that lets a WebBrowser's HTML be set through a binding or
 * setter. Each change of the value runs a callback that hands the new string to NavigateToString.
 */
using System.Windows;
using System.Windows.Controls;

namespace StandardOfflinePlugin.Behavior
{
  public static class BrowserBehavior
  {
    [System.Windows.AttachedPropertyBrowsableForType(typeof(WebBrowser))]
    public static string GetHtml(WebBrowser d)
    {
      return (string)d.GetValue(HtmlProperty);
    }

    public static void SetHtml(WebBrowser d, string value)
    {
      d.SetValue(HtmlProperty, value);
    }

    public static readonly DependencyProperty HtmlProperty =
        DependencyProperty.RegisterAttached("Html", typeof(string), typeof(BrowserBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));

    private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      WebBrowser browser = d as WebBrowser;

      // Null or empty values are ignored, so clearing the property leaves the last page shown.
      // Setting the property on anything other than a WebBrowser does nothing.
      if (browser != null && e.NewValue != null && !string.IsNullOrEmpty(e.NewValue.ToString()))
      {
        browser.NavigateToString(e.NewValue as string);
      }
    }
  }
}
