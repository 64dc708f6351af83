using System.Windows.Controls;

namespace StandardOfflinePlugin.Views
{
  /// <summary>
  /// The manufacturer page; its DataContext is the ManufacturerPageViewModel.
  /// </summary>
  public partial class ManufacturerPageView : UserControl
  {
    public ManufacturerPageView()
    {
      InitializeComponent();
    }
  }
}
