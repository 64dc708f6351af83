/*
 * Code-behind for the technical search view; it only loads its XAML components.
 */
using System.Windows.Controls;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class TechnicalSearchView
    {
        public TechnicalSearchView()
        {
            InitializeComponent();
        }
    }
}
