/*
 * Code-behind that keeps the selected article visible and passes selection changes on to the view
 * model.
 */
using System.Windows.Controls;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class ProductFamilyView
    {
        public ProductFamilyView()
        {
            InitializeComponent();
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwarding is skipped when DataContext is not a ProductFamilyViewModel.
            Articles.ScrollIntoView(Articles.SelectedItem);
            (DataContext as Landeno.Fennorix.Catalogue.ViewModels.ProductFamilyViewModel)?.ArticleSelectionChanged(e);
        }
    }
}
