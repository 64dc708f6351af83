/*
 * Holds the Latvian label texts for factory key 1062, matching LocaleId, as six fixed text blocks.
 * The factory calls Translate once after construction, caches the instance and reads both
 * Translations and IsoCode "lv" from it afterwards. Before that call, Translations is null. The
 * identifying properties are constants, so Translate is the only member that does work.
 */
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Localisation
{
    /// <summary>
    ///     Classe implementation for the Latvian localisation.
    /// </summary>
    internal class LocLatvian : ILocalisation
    {
        /// <summary>
        /// Takes care of the actual translation.
        /// </summary>
        public void Translate()
        {
            // Builds a new EecTranslations on every call and replaces the previous one. Line
            // breaks are set in the strings, and whole words are kept on each line.
            // ContainsLedAndSocket uses six lines, the other blocks four, three, two, three and
            // two, so EecTextBlock needs slots up to Line6 for this language.
            Translations = new EecTranslations
            {
                CompatibleWithBulbs = new EecTextBlock
                {
                    Line1 = "Šis gaismeklis ir ",
                    Line2 = "saderīgs ar šādu",
                    Line3 = "energoefektivitātes",
                    Line4 = "klašu spuldzēm:"
                },
                ContainsLed = new EecTextBlock
                {
                    Line1 = "Šajā gaismeklī ir",
                    Line2 = "iebūvētas LED",
                    Line3 = "spuldzes."
                },
                ContainsLedAndSocket = new EecTextBlock
                {
                    Line1 = "Šajā gaismeklī ir",
                    Line2 = "iebūvētas LED spuldzes,",
                    Line3 = "un tam ir spuldžu",
                    Line4 = "ietveres šādu",
                    Line5 = "energoefektivitātes",
                    Line6 = "klašu spuldzēm:"
                },
                LampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "Gaismekļa spuldzes nav",
                    Line2 = "nomaināmas."
                },
                SoldWithBulb = new EecTextBlock
                {
                    Line1 = "Šo gaismekli pārdod ar šādas",
                    Line2 = "energoefektivitātes",
                    Line3 = "klases spuldzi:"
                },
                LedLampCannotBeChanged = new EecTextBlock
                {
                    Line1 = "LED lampas gaismeklī nav",
                    Line2 = "nomaināmas."
                }
            };
        }

        /// <summary>
        /// Gets the ISO language code.
        /// </summary>
        public string IsoCode => "lv";

        /// <summary>
        /// Gets the locale identifier.
        /// </summary>
        public int LocaleId => 1062;

        /// <summary>
        /// Gets the translations which are object of this localisation.
        /// </summary>
        public EecTranslations Translations { get; set; }
    }
}
