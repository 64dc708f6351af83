/*
 * Maps lowercase keys to translated texts and answers lookups case-insensitively, returning a "not
 * found" message naming the key for absent entries.
 */
namespace StandardOfflinePlugin.Translations.Models
{
    using System.Collections.Generic;

    public class Translations
    {
        public string ErrorMessage { get; private set; }

        public Dictionary<string, string> Texts;

        public Translations()
        {
            ErrorMessage = "no translation found for key {0}";
            Texts = new Dictionary<string, string>();
        }

        public string GetTranslation(string key)
        {
            // Only the lookup key is lowercased, so Texts must already hold lowercase keys; a null
            // key throws.
            if (!Texts.TryGetValue(key.ToLower(), out var entry))
            {
                entry = string.Format(ErrorMessage, key);
            }

            return entry;
        }
    }
}
