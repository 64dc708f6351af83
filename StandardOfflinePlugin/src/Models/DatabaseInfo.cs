/*
 * Describes one catalogue database: its label, folder, timestamp, update index URL and display
 * names per language code. The constructor takes a logger from ControllerLocator, so the logging
 * controller must be ready before any instance is created.
 */
using System;
using System.Collections.Generic;
using Landeno.Infrastructure.Logging;
using StandardOfflinePlugin.Controller;

namespace StandardOfflinePlugin.Models
{
    public class DatabaseInfo
    {
        public Dictionary<int, String> DisplayNames { get; set; }

        private ILogger _logger;

        public String DisplayNameInCurrentLanguage
        {
            get
            {
                // Looks up the current language code first, then key 0. If both are missing, a
                // warning is logged for each. The result is null, because a failed TryGetValue
                // resets output.
                var output = String.Empty;
                if (!DisplayNames.TryGetValue(ControllerLocator.LanguageController.Lcid, out output))
                {
                    _logger.Warn("Database has no displayname for language " +
                                      ControllerLocator.LanguageController.Lcid + ", using default language");
                    if (!DisplayNames.TryGetValue(0x00, out output))
                    {
                        _logger.Warn("Database has no displayname for language 0");
                    }
                }

                return output;
            }
        }

        public String Label { get; set; }

        public String FilePath
        {
            // Derived on every read, so FolderPath C:\Data gives C:\Data\Catalogue.dxb.
            get { return FolderPath + @"\Catalogue.dxb"; }
        }

        public String FolderPath { get; set; }

        public DateTime TimeStamp { get; set; }

        public String UpdateIndexUrl { get; set; }

        public DatabaseInfo()
        {
            _logger = ControllerLocator.LoggingController.Factory.CreateForType<DatabaseInfo>();
            DisplayNames = new Dictionary<int, string>();
            Label = String.Empty;
        }
    }
}
