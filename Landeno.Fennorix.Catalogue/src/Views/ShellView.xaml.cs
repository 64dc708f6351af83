/*
 * Code-behind for the shell view; it only loads its XAML components.
 */
using System.Windows;
using System.Windows.Controls;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class ShellView
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
