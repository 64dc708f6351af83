/*
 * Shows the splash window bound to a new SplashScreenViewModel, then sizes the window to fit its
 * image with the progress bar's height added.
 */
using System.Windows;
using System.Windows.Controls;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.ViewModels;

namespace StandardOfflinePlugin.Views
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    public partial class SplashScreenView : Window
    {
        private SplashScreenViewModel _viewModel;

        public SplashScreenView ()
        {
            InitializeComponent ();
            _viewModel = new SplashScreenViewModel ();
            DataContext = _viewModel;

            // Reads the size from Image.Source, so a source must already be set here, or this line
            // throws.
            Image.Width = Image.Source.Width;
            Image.Height = Image.Source.Height;
            Width = Image.Width;
            Height = Image.Height + Progressbar.Height;
        }
    }
}
