/*
 * Loads the plugin configuration from a JSON resource embedded in the assembly, checks it against
 * a fixed sequence of rules, and picks the display font for the current language.
 * ReadConfiguration must run before ValidateConfiguration or Font, because both read the
 * Configuration field, which stays null until then. Validation stops at the first rule that fails
 * and reports it as an InvalidConfigException with a localized message.
 */
using Landeno.Infrastructure.Logging;
using Newtonsoft.Json;
using StandardOfflinePlugin.Impl.Validation;
using StandardOfflinePlugin.Models;
using StandardOfflinePlugin.Resources;
using StandardOfflinePlugin.Translations.Resources;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;

namespace StandardOfflinePlugin.Controller
{
  public class ConfigurationController
  {
    public ConfigurationModel Configuration;

    private ILogger _logger;

    public ConfigurationController()
    {
      // Log entries are tagged with the ControllerLocator type. This relies on
      // ControllerLocator.LoggingController already existing, and the locator creates it before
      // this controller.
      _logger = ControllerLocator.LoggingController.Factory.CreateForType<ControllerLocator>();
    }

    /// <summary>
    /// Validates the configuration.
    /// </summary>
    /// <exception cref="InvalidConfigException"></exception>
    public void ValidateConfiguration()
    {
      var configValidator = new ConfigurationValidator(Configuration);
      var searchCriteriaValidator = new SearchCriteriaValidator();

      if (!configValidator.AreLanguagesValid())
      {
        throw new InvalidConfigException(ErrorMessages.LanguageListEmpty);
      }

      // Multiple databases and regions are mutually exclusive, so enabling both is rejected.
      if (Configuration.EnableMultipleDatabases && Configuration.EnableRegions)
      {
        throw new InvalidConfigException(ErrorMessages.BothRegionsAndMultipleDatabasesActive);
      }

      if (!configValidator.IsDefaultLanguageSupported())
      {
        throw new InvalidConfigException(
          String.Format(ErrorMessages.DefaultLanguageNotSupported,
            Configuration.DefaultLanguage));
      }

      // After a failed check, the validator holds the offending entry in
      // LastInvalidSearchCriterion, which is read here to fill the message. The search-criteria
      // check below works the same way.
      if (!searchCriteriaValidator.AreResultListColumnsValid(Configuration.ResultListOutput))
      {
        throw new InvalidConfigException(
          String.Format(ErrorMessages.InvalidResultListCriterion,
            searchCriteriaValidator.LastInvalidSearchCriterion));
      }

      if (!configValidator.IsResultListOrderedByValid())
      {
        throw new InvalidConfigException(String.Format(ErrorMessages.InvalidResultlistSortation,
          Configuration.ResultListOrderedBy));
      }

      if (!searchCriteriaValidator.AreSearchCriteriaValid(Configuration.SearchCriteria))
      {
        throw new InvalidConfigException(
          String.Format(ErrorMessages.InvalidSearchCriterion,
            searchCriteriaValidator.LastInvalidSearchCriterion));
      }
    }

    /// <summary>
    /// Reads the configuration.
    /// </summary>
    public void ReadConfiguration()
    {
      JsonSerializer serializer = new JsonSerializer();
      using (var configReader = new StreamReader(new MemoryStream(Resource.configuration)))
      {
        var reader = new JsonTextReader(configReader);

        Configuration = serializer.Deserialize<ConfigurationModel>(reader);
      }

      // More than five criteria are logged, shown to the user in a message box, and cut to the
      // first five in list order. For example, seven entries keep indices 0 to 4.
      if (Configuration.SearchCriteria.Count > 5)
      {
        _logger.Warn(ErrorMessages.MoreThan5SearchCriteriaAreNotAllowed);
        MessageBox.Show(ErrorMessages.MoreThan5SearchCriteriaAreNotAllowed);
        Configuration.SearchCriteria =
          Configuration.SearchCriteria.Take(5).ToList();
      }
    }

    public FontFamily Font
    {
      get
      {
        // A font entry whose key matches the current Lcid names the font family; otherwise
        // DefaultFont is used. Lcid is 0 until ChooseLanguage sets it.
        if (Configuration.LanguageDependentFonts.Any(x =>
          x.Key == ControllerLocator.LanguageController.Lcid))
        {
          return new FontFamily(Configuration.LanguageDependentFonts
            .FirstOrDefault(x => x.Key == ControllerLocator.LanguageController.Lcid).Value);
        }

        return new FontFamily(Configuration.DefaultFont);
      }
    }
  }
}
