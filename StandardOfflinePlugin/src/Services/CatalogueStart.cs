using System.Linq;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.DataAccess;
using StandardOfflinePlugin.Properties;
using StandardOfflinePlugin.Translations.Repository;

namespace StandardOfflinePlugin.Services
{
  /// <summary>
  /// What the program does before its main window opens, once the configuration is read, in the
  /// order the controllers need: validation, logging, language, translations, databases from the
  /// registry, products.
  /// </summary>
  public static class CatalogueStart
  {
    /// <summary>
    /// Fills the ControllerLocator that the view models read. args[0] is the language id from
    /// RalneRen. Returns once the products of the current database are read.
    /// </summary>
    public static void Load(string[] args)
    {
      ControllerLocator.ConfigurationController.ValidateConfiguration();
      ControllerLocator.LoggingController.InitializeRemoteLogger();

      ControllerLocator.LanguageController.ChooseLanguage(args);
      ResourceRepository.SetLogger(ControllerLocator.LoggingController.Factory.Create(typeof(ResourceRepository).FullName));
      ResourceRepository.LoadTranslations(ControllerLocator.LanguageController.Lcid);

      var dataAccess = new DatabaseAccess();
      ControllerLocator.DataAccessController.DataBaseAccess = dataAccess;
      dataAccess.GetCatalogueInfoFromRegistry();
      dataAccess.Databases = dataAccess.GetDatabasesFromRegistry();
      // The database chosen last time, else the first registered one.
      dataAccess.CurrentDatabase = dataAccess.Databases.FirstOrDefault(d => d.Label == Settings.Default.LastDatabase)
        ?? dataAccess.Databases.First();

      // The structure is read synchronously, so ArticlesRead has been raised when this returns.
      dataAccess.LoadProductData(dataAccess.CurrentDatabase.FolderPath);
    }
  }
}
