using System.Windows.Controls;
using StandardOfflinePlugin.ViewModels;

namespace StandardOfflinePlugin.Views
{
  /// <summary>
  /// The search page; selections are handed to the view model's commands.
  /// </summary>
  public partial class SearchPageView : UserControl
  {
    public SearchPageView()
    {
      InitializeComponent();
    }

    private SearchPageViewModel ViewModel => DataContext as SearchPageViewModel;

    /// <summary>
    /// The command gets the grid's selected rows (DataRowViews of the result table).
    /// </summary>
    private void OnResultSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ViewModel?.SelectedArticleChangedCommand?.Execute(ResultGrid.SelectedItems);
    }

    private void OnDatabaseChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.RemovedItems.Count > 0)
        ViewModel?.SelectedDatabaseChangedCommand?.Execute(null);
    }

    private void OnRegionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.RemovedItems.Count > 0)
        ViewModel?.SelectedRegionChangedCommand?.Execute(null);
    }
  }
}
