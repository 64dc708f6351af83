using System.Windows;

namespace Landeno.Fennorix.Catalogue.Views
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    public partial class SplashScreenView : Window
    {
        /// <summary>
        /// Builds the borderless splash window shown at startup.
        /// </summary>
        public SplashScreenView()
        {
            InitializeComponent();
        }
    }
}
