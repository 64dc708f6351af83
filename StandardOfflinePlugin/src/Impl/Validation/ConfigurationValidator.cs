/*
 * Checks a loaded ConfigurationModel against a few consistency rules. Each rule is a separate
 * boolean method that reads the stored configuration.
 */
using System.Linq;
using Landeno.PlugInComponents.Model;
using StandardOfflinePlugin.Models;

namespace StandardOfflinePlugin.Impl.Validation
{
    public class ConfigurationValidator
    {
        ConfigurationModel _config;

        public ConfigurationValidator(ConfigurationModel config)
        {
            _config = config;
        }

        public bool IsDefaultLanguageSupported()
        {
            // Compares integer language codes directly, so an empty Languages list gives false.
            return _config.Languages.Any(l => l == _config.DefaultLanguage);
        }

        public bool AreLanguagesValid()
        {
            return _config.Languages != null && _config.Languages.Count > 0;
        }

        public bool IsResultListOrderedByValid()
        {
            // Lowercases both sides, so "Name" matches "name".
            return _config.ResultListOutput.Any(s => s.ToLower() == _config.ResultListOrderedBy.ToLower());
        }
    }
}
