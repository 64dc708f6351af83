using System.Windows;
using Landeno.Fennorix.Catalogue.ViewModels;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class ShellView
    {
        /// <summary>
        /// A navigation tab loads its view model in the shell.
        /// </summary>
        private void TabClicked(object sender, RoutedEventArgs e)
        {
            ((ShellViewModel)DataContext).LoadTabViewModel(((FrameworkElement)sender).DataContext);
        }
    }
}
