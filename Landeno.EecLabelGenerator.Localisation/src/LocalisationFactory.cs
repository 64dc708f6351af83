/*
 * Turns a numeric language id into the label texts for that language. The constructor fills a
 * table of 25 ids, each mapped to a delegate that builds one localisation class. GetById creates
 * the object on its first request, runs Translate, caches the object and returns its Translations,
 * and later requests reuse the cached object. LangIdToIsoCode reads only that cache, so it needs
 * an earlier GetById call for the same id.
 */
using System;
using System.Collections.Generic;
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Tehase vajalike teksttõlgete loomiseks.
    /// </summary>
    public class LocalisationFactory : ILocalisationFactory
    {
        /// <summary>
        /// Maps each id to a constructor delegate, and its keys are also the list reported by
        /// GetSupportedLanguages.
        /// </summary>
        private Dictionary<int, Func<ILocalisation>> _factoryMethods;
        /// <summary>
        /// Cache of translated instances, filled only by GetById.
        /// </summary>
        private Dictionary<int, ILocalisation> _translations;

        public LocalisationFactory()
        {
            _factoryMethods = new Dictionary<int, Func<ILocalisation>>
            {
                {2057, () => new LocEnglish()},
                {1026, () => new LocBulgarian()},
                {1029, () => new LocCzech()},
                {1030, () => new LocDanish()},
                {1031, () => new LocGerman()},
                {1032, () => new LocGreek()},
                {1034, () => new LocSpanish()},
                {1038, () => new LocHungarian()},
                {1061, () => new LocEstonian()},
                {1048, () => new LocRomanian()},
                {1035, () => new LocFinnish()},
                {1036, () => new LocFrench()},
                {1040, () => new LocItalian()},
                {1063, () => new LocLithuanian()},
                {1062, () => new LocLatvian()},
                {1082, () => new LocMaltese()},
                {1043, () => new LocDutch()},
                {1045, () => new LocPolish()},
                {2070, () => new LocPortuguese()},
                {1051, () => new LocSlovak()},
                {1060, () => new LocSlovene()},
                {1053, () => new LocSwedish()},
                {2074, () => new LocSerbian()},
                {1055, () => new LocTurkey()},
                {1058, () => new LocUkrain()}
            };

            _translations = new Dictionary<int, ILocalisation>();
        }

        /// <summary>
        /// Tagastab toetatud keelde identifikaatorite loendi.
        /// </summary>
        /// <returns>keelde identifikaatorite loend.</returns>
        public IEnumerable<int> GetSupportedLanguages()
        {
            // Returns the dictionary's live key view, not a copy.
            return _factoryMethods.Keys;
        }

        public EecTranslations GetById(int langId)
        {
            if (!_translations.ContainsKey(langId))
            {
                // An unregistered id throws KeyNotFoundException here. For example, the first
                // GetById(1026) builds and translates the Bulgarian texts, and a second call skips
                // this block and returns the same cached object.
                var loc = _factoryMethods[langId].Invoke();
                // Translate has to run before caching, or Translations would come back null.
                loc.Translate();
                _translations.Add(langId, loc);
            }

            return _translations[langId].Translations;
        }

        public string LangIdToIsoCode(int langId)
        {
            // Throws KeyNotFoundException if GetById has not yet been called for langId, even when
            // the id is registered.
            return _translations[langId].IsoCode;
        }
    }
}
