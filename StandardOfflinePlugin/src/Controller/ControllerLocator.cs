/*
 * Gives process-wide static access to the four controllers, each created once in the static
 * constructor. The order matters: LoggingController is built before LanguageController and
 * ConfigurationController, whose constructors read its Factory.
 */
using StandardOfflinePlugin.DataAccess;

namespace StandardOfflinePlugin.Controller
{
  public class ControllerLocator
  {
    public static DataAccessController DataAccessController;

    public static LoggingController LoggingController;

    public static LanguageController LanguageController;

    public static ConfigurationController ConfigurationController;

    static ControllerLocator()
    {
      DataAccessController = new DataAccessController();

      LoggingController = new LoggingController();

      LanguageController = new LanguageController();

      ConfigurationController = new ConfigurationController();
    }
  }
}
