/*
 * Starts the plug-in: a splash screen stays up while the configuration is read and the catalogue
 * is loaded from the start arguments, and then the main window opens. A configuration, argument or
 * missing-file error shows its message and ends the program with exit code 1. Any other exception
 * is not caught here.
 */
using System;
using System.Windows;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.Impl.Validation;
using StandardOfflinePlugin.Services;
using StandardOfflinePlugin.ViewModels;
using StandardOfflinePlugin.Views;

namespace StandardOfflinePlugin
{
  /// <summary>
  /// The plug-in program. RalneRen starts it with the language id as first argument.
  /// </summary>
  public partial class App : Application
  {
    protected override void OnStartup(StartupEventArgs e)
    {
      base.OnStartup(e);

      var splashScreen = new SplashScreenView();
      splashScreen.Show();
      try
      {
        ControllerLocator.ConfigurationController.ReadConfiguration();
        CatalogueStart.Load(e.Args);
      }
      catch (Exception ex) when (ex is InvalidConfigException || ex is ArgumentException || ex is System.IO.FileNotFoundException)
      {
        splashScreen.Close();
        // Configuration may still be null when ReadConfiguration itself threw, so the ?. keeps the
        // message box from throwing too.
        MessageBox.Show(ex.Message, ControllerLocator.ConfigurationController.Configuration?.ManufacturerName);
        Shutdown(1);
        return;
      }

      MainWindow = new MainWindowView { DataContext = new MainWindowViewModel() };
      MainWindow.Show();
      // The splash closes only after the main window is shown, so a window is always open. Under
      // WPF's default OnLastWindowClose shutdown mode, closing it first could end the application.
      splashScreen.Close();
    }
  }
}
