/*
 * Sets up logging to a text file under the user's Personal folder. It can later switch to a
 * composite that also sends fatal entries to a remote API logger. Factory starts as a file-only
 * logger filtered at Info. InitializeRemoteLogger replaces Factory and needs the configuration
 * loaded first, since it reads the manufacturer name and setup GUID.
 */
using Landeno.Infrastructure.Logging;
using Landeno.Infrastructure.Logging.Impl;
using Landeno.Infrastructure.Logging.RemoteLogging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace StandardOfflinePlugin.Controller
{
  public class LoggingController
  {
    private string _logFile;

    public ApiLoggerFactory ApiLoggerFactory { get; set; }

    public ILoggerFactory Factory;

    public LoggingController()
    {
      // Any failure while creating the folder or the logger is caught and ignored, leaving Factory
      // null.
      try
      {
        string logfolder = Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.Personal),
          "ExampleVendor\\Logs");
        if (!Directory.Exists(logfolder))
        {
          Directory.CreateDirectory(logfolder);
        }

        _logFile = Path.Combine(logfolder, "StandardOfflineCatalogue.txt");

        Factory = new LogLevelFilterFactory(new SimpleTextLoggerFactory(_logFile), LogLevel.Info);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Initializes the remote logger.
    /// </summary>
    public void InitializeRemoteLogger()
    {
      var fileLoggerFactory = new LogLevelFilterFactory(
        new SimpleTextLoggerFactory(_logFile), LogLevel.Info);

      ApiLoggerFactory = new ApiLoggerFactory(ControllerLocator.ConfigurationController.Configuration.ManufacturerName,
        "Standard Offline PlugIn",
        GetGuid(),
        GetVersion());
      // Only Fatal entries reach the remote logger, while the file logger keeps recording from
      // Info upward.
      var remoteLoggerFactory = new LogLevelFilterFactory(ApiLoggerFactory, LogLevel.Fatal);

      Factory = new CompositeLoggerFactory(
        new List<ILoggerFactory> { fileLoggerFactory, remoteLoggerFactory });
    }

    private Version GetVersion()
    {
      return Assembly.GetExecutingAssembly().GetName().Version;
    }

    private Guid GetGuid()
    {
      // The Guid constructor throws if SetupGuid is not a valid GUID string.
      return new Guid(ControllerLocator.ConfigurationController.Configuration.SetupGuid);
    }
  }
}
