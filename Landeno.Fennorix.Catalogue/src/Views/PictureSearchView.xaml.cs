using System.Windows;
using Landeno.Fennorix.Catalogue.ViewModels;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class PictureSearchView
    {
        /// <summary>
        /// Builds the picture search: the breadcrumb trail above the group or family view.
        /// </summary>
        public PictureSearchView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A breadcrumb goes back to its page.
        /// </summary>
        private void BreadcrumbClicked(object sender, RoutedEventArgs e)
        {
            ((PictureSearchViewModel)DataContext).BreadCrumbClicked((BreadcrumbModel)((FrameworkElement)sender).DataContext);
        }
    }
}
