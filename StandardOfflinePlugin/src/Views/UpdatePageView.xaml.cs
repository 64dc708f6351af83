/*
 * Code-behind of the update page control: it only loads its markup and sets no data context
 * itself.
 */
using System.Windows.Controls;
using StandardOfflinePlugin.ViewModels;

namespace StandardOfflinePlugin.Views
{
    /// <summary>
    /// Interaction logic for UpdatePageView.xaml
    /// </summary>
    public partial class UpdatePageView : UserControl
    {
        public UpdatePageView ()
        {
            InitializeComponent ();
        }
    }
}
