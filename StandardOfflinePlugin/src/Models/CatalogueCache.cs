/*
 * Process-wide cache of DatabaseInfo objects keyed by manufacturer name plus database label, and a
 * holder for the last computed default search values. The manufacturer name is read once, when the
 * static class is first touched, so the configuration controller must already hold its
 * configuration by then. Saving keeps the first entry: a label already present is left as it was.
 */
using System;
using System.Collections.Generic;
using Landeno.PlugInComponents.Model;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.Search;

namespace StandardOfflinePlugin.Models
{
    public static class CatalogueCache
    {
        static Dictionary<String, DatabaseInfo> _databases = new Dictionary<string, DatabaseInfo>();
        static string _manufName = ControllerLocator.ConfigurationController.Configuration.ManufacturerName;
        static Dictionary<string, List<string>> _searchValues = new Dictionary<string, List<string>>();

        public static void SaveDbInfoInCache(DatabaseInfo dbInfo)
        {
            // ManufacturerName X with label Main gives the key X_Main; the lookup methods build
            // the same key.
            var key = _manufName + "_" + dbInfo.Label;

            if (!IsDatabaseInCache(dbInfo.Label))
            {
                _databases.Add(key, dbInfo);
            }
        }

        public static bool IsDatabaseInCache(string label)
        {
            return _databases.ContainsKey(_manufName + "_" + label);
        }

        public static DatabaseInfo GetDatabaseInfo(string label)
        {
            DatabaseInfo val = null;
            if (_databases.TryGetValue(_manufName + "_" + label, out val))
            {
                return val;
            }

            // A missing label returns null rather than throwing.
            return null;
        }

        public static Dictionary<String, List<String>> GetDefaultSearchValues(
            SearchEngine engine,
            List<Article> articles)
        {
            // Each call overwrites the stored values with what the engine derives from these
            // articles and the configured search criteria.
            _searchValues = engine.GetSearchValues(
                articles,
                ControllerLocator.ConfigurationController.Configuration.SearchCriteria);

            return _searchValues;
        }
    }
}
