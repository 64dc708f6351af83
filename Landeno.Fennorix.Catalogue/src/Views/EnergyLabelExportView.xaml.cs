using System.Windows;

namespace Landeno.Fennorix.Catalogue.Views
{
    /// <summary>
    /// Interaction logic for EnergyLabelExportView.xaml
    /// </summary>
    public partial class EnergyLabelExportView : Window
    {
        /// <summary>
        /// Builds the energy label export dialog window.
        /// </summary>
        public EnergyLabelExportView()
        {
            InitializeComponent();
        }
    }
}
