/*
 * Picks the UI language from the first command-line argument or the thread's current culture,
 * accepting only languages listed in the configuration. It then applies that language to the
 * current thread.
 */
using Landeno.Infrastructure.Logging;
using System.Globalization;
using System.Threading;

namespace StandardOfflinePlugin.Controller
{
  public class LanguageController
  {
    public int Lcid { get; set; }

    private readonly ILogger _logger;

    public LanguageController()
    {
      _logger = ControllerLocator.LoggingController.Factory.CreateForType<LanguageController>();
    }

    /// <summary>
    /// Chooses a language.
    /// </summary>
    /// <param name="args">The arguments.</param>
    public void ChooseLanguage(string[] args)
    {
      // 2057 is the fallback LCID, used when neither source gives a configured language.
      Lcid = 2057;

      int requestedLcid = 0;
      // Any argument at all means the thread culture is never consulted, even when the argument is
      // unusable. For example, args {"abc"} yields 2057.
      if (args.Length != 0)
      {
        if (int.TryParse(args[0], out requestedLcid) &&
            ControllerLocator.ConfigurationController.Configuration.Languages.Contains(requestedLcid))
        {
          Lcid = requestedLcid;
        }
      }
      else if (ControllerLocator.ConfigurationController.Configuration.Languages.Contains(
        Thread.CurrentThread.CurrentCulture.LCID))
      {
        Lcid = Thread.CurrentThread.CurrentCulture.LCID;
      }

      // Setting both CurrentCulture and CurrentUICulture makes formatting and resource lookups
      // follow the chosen language.
      var culture = new CultureInfo(Lcid);
      Thread.CurrentThread.CurrentCulture = culture;
      Thread.CurrentThread.CurrentUICulture = culture;
    }
  }
}
