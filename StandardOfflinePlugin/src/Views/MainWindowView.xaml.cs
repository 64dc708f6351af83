using System.ComponentModel;
using System.Windows;
using StandardOfflinePlugin.ViewModels;

namespace StandardOfflinePlugin.Views
{
  /// <summary>
  /// The main window; its DataContext is the MainWindowViewModel.
  /// </summary>
  public partial class MainWindowView : Window
  {
    public MainWindowView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Closing the window runs the view model's CatalogueClosing command.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      (DataContext as MainWindowViewModel)?.CatalogueClosing.Execute(null);
      base.OnClosing(e);
    }
  }
}
