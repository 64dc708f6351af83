/*
 * Provides the French label wording in six text blocks registered by the factory under key 1036,
 * matching LocaleId. Translate fills Translations, which is null before that call. The factory
 * runs Translate once, right after constructing the object, then reuses the cached instance for
 * later lookups, including the IsoCode "fr" read by LangIdToIsoCode.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the French localisation.
    /// </summary>
    internal class LocFrench : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Creates a new set of texts and replaces the previous one on every call. Breaks are
            // fixed in the strings, and two words are hyphenated across lines (inté-/grées,
            // énergé-/tique). The blocks hold four, three, five, two, three and two lines, so
            // ContainsLedAndSocket, at five, is the longest and runs to Line5.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Ce luminaire est",
                    Line2 = "compatible avec des",
                    Line3 = "ampoules des classes",
                    Line4 = "énergétiques"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Ce luminaire comporte ",
                    Line2 = "des lampes à LED",
                    Line3 = "intégrées."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Ce luminaire comporte",
                    Line2 = "des lampes à LED inté-",
                    Line3 = "grées et des douilles",
                    Line4 = "pour ampoules des",
                    Line5 = "classes énergétiques:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Les lampes de ce luminaire ne ",
                    Line2 = "peuvent pas être changées."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Le luminaire est vendu avec une",
                    Line2 = "ampoule de la classe énergé-",
                    Line3 = "tique:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Les lampes à LED de ce luminaire",
                    Line2 = "ne peuvent pas être changées."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "fr";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1036;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
