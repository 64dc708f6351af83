/*
 * Code-behind for the product group view; it only loads its XAML components.
 */
using System.Windows.Controls;

namespace Landeno.Fennorix.Catalogue.Views
{
    public partial class ProductGroupView
    {
        public ProductGroupView()
        {
            InitializeComponent();
        }
    }
}
