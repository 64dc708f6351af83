using System.Windows;
using Landeno.Fennorix.Catalogue.Models;
using Landeno.Fennorix.Catalogue.ViewModels;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class ProductGroupView
    {
        /// <summary>
        /// A tile opens its group (the next level, or the family).
        /// </summary>
        private void ProductGroupClicked(object sender, RoutedEventArgs e)
        {
            ((ProductGroupViewModel)DataContext).SelectProductGroup((PictureSearchItem)((FrameworkElement)sender).DataContext);
        }
    }
}
